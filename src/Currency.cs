/*
 * Serializable pair of gold and silver coin counts stored as integers.
 */
using System;
using UnityEngine;


[System.Serializable]
public class Currency
{ 
    public int goldCoins;
    public int silverCoins;
}
