/***********************\
The stat upgrades of one skater previewed in the character room before they are saved:
each step adds 5 and costs PLAYER_CONST.EXP_DEDUCTION; CONFIRM saves them into the profile.
A struct, so a new CharacterAddOn[] starts with every add-on at 0.
\***********************/

public struct CharacterAddOn
{
	public int speedAddOn;
	public int ollieAddOn;
	public int balanceAddOn;
	public int spinAddOn;
}
