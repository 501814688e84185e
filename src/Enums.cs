/*
 * Declares the game's shared enumerations, each marked Serializable: AI behaviour states, mouse
 * axes, easing, HUD and menu elements, pickups, game modes, grenade kinds, a stage sequence and
 * item classes. No member sets an explicit value, so each is numbered from zero in declaration
 * order, and reordering or inserting members changes those numbers.
 */
using UnityEngine;
using System;

[Serializable]
public enum DesiredAxis { X, Y, Z}; //Basically for the random bullet shoot thing, its the axis that it wants to change

[Serializable]
public enum AIState { Wandering, Chasing, Attacking};

[Serializable]
public enum Axes { MouseXandY, MouseX, MouseY}; //Just an enum class holding the mouse axis

[Serializable]
public enum EaseType { None, In, Out, InOut };

[Serializable]
public enum GUItype
{
	Hud,
	Clips,
	Ammo,
	progressBar,
	EXPbar,
	energyBar,
	Grenades,
	Credits,
	Wave,
	HPbar,
	
	
};

[Serializable]
public enum PickupType {
	Health,
	Ammo
}

[Serializable]
public enum _gameModes { 
	Survival,
	MultiSurvival,
	None
}

/// <summary>
/// C# is case sensitive, so this type and AIState above are separate types with different members,
/// and their values cannot be mixed.
/// </summary>
[Serializable]
public enum aiState { 
	Patrol,
	Seek,
	RandomMovement,
	Attack,
	Die,
	
	
};

[Serializable]
public enum aiZapperState { 
	Seek,
	RandomMovement,
	Attack,
	Die
	
	
	
};

[Serializable]
public enum gameModes { 
	Survive,
	None
};

[Serializable]
public enum grenadeTypes {
	Standard,
	Sticky,
	Cluster,
	Nuke
}

[Serializable]
public enum menuWindows { 
	Main, 
	Missions, 
	Survival, 
	Difficulty, 
	Highscore, 
	Achievements, 
	Settings, 
	Controls, 
	Credits, 
	Quit,
	Developer
}; 

[Serializable]
public enum sector12Stage {
	Neutralize,
	Defend,
	Complete
}

[Serializable]
public enum ItemsClass
{
	Upgrades,
	Ammo,
	Grenades
}
