/*
 * Draws nNumber random values from a range and returns their sum, or their mean when nAverage is
 * 1. When nNumber is 1 or less, a single draw is returned.
 */
using UnityEngine;

namespace gWeatherFunctions
{
    public static class orwRandom
    {
        public static float GetRandomFloat(float fMinimum, float fMaximum, int nNumber, int nAverage)
        {
            float fReturn = 0.0f;
            float tempNumber = 0.0f;
            float fTempNumber = (float)nNumber;
            float fTempReturn = 0.0f;

            if (nNumber > 1)
            {
                for (int i = 0; i < nNumber; i++)
                {
                    tempNumber = Random.Range(fMinimum, fMaximum);
                    fTempReturn = fTempReturn + tempNumber;
                    fReturn = fTempReturn;
                }

                // Any other nAverage keeps the sum. For example, draws of 2, 4 and 9 give 15, or 5
                // when averaged.
                if (nAverage == 1)
                {
                    fReturn = fTempReturn / fTempNumber;
                }
            }
            else
            {
                fReturn = Random.Range(fMinimum, fMaximum);
            }

            return fReturn;
        }

        public static int GetRandomInteger(int nMinimum, int nMaximum, int nNumber, int nAverage)
        {
            int nReturn = 0;
            int tempNumber = 0;
            int nTempReturn = 0;

            if (nNumber > 1)
            {
                for (int i = 0; i < nNumber; i++)
                {
                    tempNumber = Random.Range(nMinimum, nMaximum);
                    nTempReturn = nTempReturn + tempNumber;
                    nReturn = nTempReturn;
                }

                if (nAverage == 1)
                {
                    // Integer Random.Range above excludes nMaximum, and this division truncates.
                    // For example, draws of 1, 2 and 2 sum to 5 and average to 1.
                    nReturn = nTempReturn / nNumber;
                }
            }
            else
            {
                nReturn = Random.Range(nMinimum, nMaximum);
            }

            return nReturn;
        }
    }
}
