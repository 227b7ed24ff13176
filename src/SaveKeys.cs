/*
 * Holds the string keys for stored values, so the code that saves and loads them shares one
 * spelling.
 */
using UnityEngine;

public static class SaveKeys {

	public const string KEY_back = "k_back";
	public const string KEY_medal = "k_medal";
	public const string KEY_hat = "k_hat";
	public const string KEY_laser = "k_laser";
	public const string KEY_back_equip = "k_back_equip";
	public const string KEY_medal_equip = "k_medal_equip";
	public const string KEY_hat_equip = "k_hat_equip";
	/// <summary>
	/// Unlike the rest, this value starts with an upper-case K; stored data must use exactly this
	/// spelling.
	/// </summary>
	public const string KEY_laser_equip = "K_laser_equip";
	public const string KEY_money = "k_money";
	public const string KEY_animatorcontroller = "k_animatorcontroller";
	public const string KEY_dogs = "k_dogs";
	public const string KEY_testDogEnable = "k_testDogEnable";
	public const string KEY_lasermunicion = "k_lasermunicion";


}
