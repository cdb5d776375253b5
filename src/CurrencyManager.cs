/*
 * Keeps one wallet of silver and gold coin counts that lasts across scene loads and is reached
 * through the static field i. Awake keeps the first instance and destroys any later copy, so every
 * caller reads and changes the same wallet. Adding does no checks, while a removal goes through
 * only when the balance covers the amount.
 */
using UnityEngine;

public class CurrencyManager : MonoBehaviour
{
    public static CurrencyManager i;
    public Currency wallet;
    private void Awake()
    {
        if (!i)
        {
            i = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);

        }
    }

    public int GetSilverBalance()
    {
        return wallet.silverCoins;
    }

    public int GetGoldBalance()
    {
        return wallet.goldCoins;
    }

    public void AddGoldCoins(int value)
    {
        wallet.goldCoins += value;
    }

    public void AddSilverCoins(int value)
    {
        wallet.silverCoins += value;
    }

    public bool RemoveGoldCoins(int value)
    {
        // A balance smaller than value gives false and is left as it was; e.g. 3 gold minus 5
        // fails, and 5 minus 5 leaves 0.
        if (wallet.goldCoins < value)
            return false;
        else
        {
            wallet.goldCoins -= value;
            return true;
        }
    }

    public bool RemoveSilverCoins(int value)
    {
        if (wallet.silverCoins < value)
            return false;
        else
        {
            wallet.silverCoins -= value;
            return true;
        }
    }
}
