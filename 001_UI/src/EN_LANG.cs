// The game's English texts: pop-up titles and bodies, names and descriptions.
public class EN_LANG
{
	#region Pop-up titles

	public const string WARNING_TEXT			= "WARNING";
	public const string LOCK_TEXT				= "LOCKED";
	public const string HELP_TEXT				= "HELP";
	public const string TIPS_TITLE				= "TIPS";
	public const string CONFIRM_TITLE			= "CONFIRM";
	public const string PURCHASE_TITLE			= "PURCHASE SUCCESSFUL";
	public const string SUCCESSFUL_TEXT			= "SUCCESSFUL";
	public const string PURCHASE_DONE			= "Thank you! {0} has been added to your game.";
	public const string FREE_EXP_VIDEO			= "Watch a short video to earn free EXP?";
	public const string FREE_EXP_RECEIVED		= "You earned {0} free EXP!";
	public const string FREE_EXP_NOT_AVAILABLE	= "No free EXP offer is available right now. Please try again later.";
	public const string ERASE_TITLE				= "ERASE PROFILE";
	public const string RESET_TITLE				= "RESET PROFILE";
	public const string OPTION_TITLE			= "OPTIONS";
	public const string TUTORIAL_TITLE			= "TUTORIAL";

	#endregion

	#region Pop-up bodies

	public const string QUIT_APP				= "Do you want to quit the game?";
	public const string OPEN_URL				= "This will leave the game and open a web page. Continue?";
	public const string CONNECTION_ERROR		= "No internet connection. Please check your connection and try again.";
	public const string IN_APP_ERROR			= "The purchase could not be completed. Please try again later.";
	public const string IAP_RESTORED			= "Your purchases have been restored.";
	public const string EMPTY_EXP				= "You do not have enough EXP. Do you want to get more EXP in the skate shop?";
	public const string ONPURCHASE_ITEM			= "Do you want to spend your EXP to unlock this item?";
	public const string LOCKED_INFO				= "This is locked. Unlock it first.";
	public const string UPGRADING_INFO			= "Confirm or cancel your upgrade first.";
	public const string ARE_YOU_SURE			= "Are you sure? This cannot be undone.";
	public const string QUALITY_WARNING			= "The graphics quality is set for your device and cannot be changed.";
	public const string INTERNET_PERMISSION		= "The online leaderboard uses your internet connection. Submit your scores automatically?";
	public const string TUTORIAL_INFO			= "Do you want to play the tutorial first?";

	public const string text_enable_gc			= "Game Center";
	public const string text_enable_gc_body		= "Sign in to Game Center to see the leaderboards and achievements.";

	#endregion

	#region Screen texts

	public const string PROFILE_TITLE_TEXT		= "PROFILES";
	public const string PROFILE_DETAIL_TEXT		= "PROFILE DETAILS";
	public const string ACHIEVEMENT_TEXT		= "LOCATION GOALS";
	public const string BEST_COMBO_TEXT			= "BEST COMBO";
	public const string TOTAL_CAREER_TEXT		= "CAREER TOTAL";

	#endregion

	#region Loading screen tips

	public static readonly string[] TIPS_STRING =
	{
		"Chain tricks together without bailing to build a combo.",
		"Repeating the same trick scores fewer points. Mix it up!",
		"Skate faster to score more points for your combos.",
		"Keep the balance meter in the middle during grinds and manuals.",
		"Press left or right in the air to spin.",
		"Land straight on your board or you will bail.",
		"Every location has 4 hidden items to find.",
		"Complete 4 of the 5 goals of a location to unlock the next one.",
		"Earn EXP by skating and spend it in the locker room.",
		"Upgrade your skater's speed, ollie, balance and spin with EXP.",
		"Change your controls from the pause menu."
	};

	#endregion

	#region Locations

	public static readonly string[] LEVEL_TITLE =
	{
		"Community Center",
		"Sunset Road Motel",
		"Downtown Plaza",
		"Junkyard",
		"Indoor Skate Park",
		"Oceanside Vert"
	};

	public static readonly string[] LEVEL_INFO =
	{
		"Ledges, rails and ramps around the neighbourhood community center.",
		"A quiet roadside motel with an empty pool and long curbs.",
		"Stairs, handrails and planters in the middle of the city.",
		"Old cars, pipes and scrap metal to grind and jump.",
		"A big indoor park full of ramps, boxes and rails.",
		"A huge vert ramp by the ocean. Go big!"
	};

	public static readonly string[] LEVEL_HOWTO =
	{
		"Community Center is open from the start.",
		"Complete 4 of the 5 goals at Community Center to unlock Sunset Road Motel.",
		"Complete 4 of the 5 goals at Sunset Road Motel to unlock Downtown Plaza.",
		"Complete 4 of the 5 goals at Downtown Plaza to unlock Junkyard.",
		"Purchase Indoor Skate Park to unlock it.",
		"Purchase Oceanside Vert to unlock it."
	};

	// The 5 goals of each location, in the order of the profile's goal list:
	// minimum score, minimum combo, special trick, hidden items, secret area.
	// The scores are the ones TrackSelectionHandler.OnContinue sets for each location.
	public static readonly string[][] LEVEL_TODO =
	{
		new string[] { "Score 2,000 points", "Land a 500 point combo", "Land a trick across both special trick spots", "Find the 4 hidden items", "Find the secret area" },
		new string[] { "Score 3,000 points", "Land a 1,000 point combo", "Land a trick across both special trick spots", "Find the 4 hidden items", "Find the secret area" },
		new string[] { "Score 4,500 points", "Land a 1,500 point combo", "Land a trick on the special trick spot", "Find the 4 hidden items", "Find the secret area" },
		new string[] { "Score 5,000 points", "Land a 2,000 point combo", "Land a trick on the special trick spot", "Find the 4 hidden items", "Find the secret area" },
		new string[] { "Score 3,000 points", "Land a 1,000 point combo", "Land a trick on the special trick spot", "Find the 4 hidden items", "Find the secret area" },
		new string[] { "Score 3,000 points", "Land a 1,000 point combo", "Land a trick across both special trick spots", "Find the 4 hidden items", "Find the secret area" }
	};

	#endregion

	#region Skaters

	public static readonly string[] CHARACTER_TITLE =
	{
		"Mike V Short Hair",
		"Mike V",
		"Mike V Long Hair",
		"Zoey",
		"Darryl",
		"Lucas",
		"Rachel",
		"Tyler"
	};

	public static readonly string[] CHARACTER_BIO =
	{
		"Mike V with short hair. A solid all-round skater.",
		"Mike V as he skates today. Fast and steady.",
		"Mike V with long hair. Big ollies and style.",
		"Smooth and calm. Great balance on rails and manuals.",
		"Loves speed and long grinds across the city.",
		"Goes big on every ramp. Huge ollies.",
		"Technical street skater with perfect balance.",
		"The complete pro. Strong at everything."
	};

	// Shown as written (the outfit panel does not upper-case it).
	public static readonly string[] OUTFIT_TITLE =
	{
		"STREET OUTFIT",
		"PRO OUTFIT"
	};

	public static readonly string[] SHOE_TITLE =
	{
		"Street Shoes",
		"Pro Shoes"
	};

	#endregion

	#region Skateboard parts

	public static readonly string[] BOARD_TITLE =
	{
		"Stock Deck", "Street Deck", "Classic Deck", "Flame Deck", "Skull Deck", "Wave Deck", "Camo Deck",
		"Retro Deck", "Graffiti Deck", "Neon Deck", "Carbon Deck", "Gold Deck", "Pro Deck"
	};

	public static readonly string[] TRUCK_TITLE =
	{
		"Stock Trucks", "Street Trucks", "Light Trucks", "Pro Trucks", "Titanium Trucks"
	};

	public static readonly string[] WHEEL_TITLE =
	{
		"Stock Wheels", "Street Wheels", "Park Wheels", "Soft Wheels", "Hard Wheels", "Speed Wheels",
		"Cruiser Wheels", "Vert Wheels", "Glow Wheels", "Retro Wheels", "Pro Wheels", "Gold Wheels"
	};

	// How to unlock each board, truck and wheel (shown by its BTN_UNLOCK while it is locked).
	public static readonly string[] BOARD_HOWTO =
	{
		"This board is yours from the start.",
		"This board is yours from the start.",
		"Complete goals in Career mode to unlock this board.",
		"Complete goals in Career mode to unlock this board.",
		"Complete goals in Career mode to unlock this board.",
		"Complete goals in Career mode to unlock this board.",
		"Complete goals in Career mode to unlock this board.",
		"Complete goals in Career mode to unlock this board.",
		"Complete goals in Career mode to unlock this board.",
		"Complete goals in Career mode to unlock this board.",
		"Complete goals in Career mode to unlock this board.",
		"Complete goals in Career mode to unlock this board.",
		"Complete goals in Career mode to unlock this board."
	};

	public static readonly string[] TRUCK_HOWTO =
	{
		"These trucks are yours from the start.",
		"Complete goals in Career mode to unlock these trucks.",
		"Complete goals in Career mode to unlock these trucks.",
		"Complete goals in Career mode to unlock these trucks.",
		"Complete goals in Career mode to unlock these trucks."
	};

	public static readonly string[] WHEEL_HOWTO =
	{
		"These wheels are yours from the start.",
		"These wheels are yours from the start.",
		"These wheels are yours from the start.",
		"Complete goals in Career mode to unlock these wheels.",
		"Complete goals in Career mode to unlock these wheels.",
		"Complete goals in Career mode to unlock these wheels.",
		"Complete goals in Career mode to unlock these wheels.",
		"Complete goals in Career mode to unlock these wheels.",
		"Complete goals in Career mode to unlock these wheels.",
		"Complete goals in Career mode to unlock these wheels.",
		"Complete goals in Career mode to unlock these wheels.",
		"Complete goals in Career mode to unlock these wheels."
	};

	#endregion
}
