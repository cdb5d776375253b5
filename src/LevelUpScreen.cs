/*
 * Empty Menu subclass whose behaviour comes only from the Menu base.
 */
using UnityEngine;

public class LevelUpScreen : Menu {
}
