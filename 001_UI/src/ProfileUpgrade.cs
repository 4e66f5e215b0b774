/***********************\
What the character room works on: the current profile and the upgrades previewed for each skater.
\***********************/

public class ProfileUpgrade
{
	public PlayerProfile 	profile;
	public CharacterAddOn[] charactersAddOn;
}
