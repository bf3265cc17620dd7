/// <summary>
/// Quest types: the "type" of a quest in ConfigFiles/Quests. QuestController counts progress by them.
/// </summary>
public static class QuestType
{
	public const int WORDS_FOUND = 1;
	public const int HIDDEN_WORDS_FOUND = 2;
	public const int SOFT_CURRENCY_AWARDED = 3;
	public const int LEVELS_PLAYED_ANY_MODE = 4;
	public const int LEVELS_PLAYED_STANDARD_MODE = 5;
	public const int LEVELS_PLAYED_GHOST_MODE = 6;
	public const int LEVELS_PLAYED_ARCADE_MODE = 7;
	public const int LEVELS_PLAYED_RUSH_MODE = 8;
	public const int LEVELS_PLAYED_SHUFFLE_MODE = 9;
	public const int LEVELS_COMPLETED_ANY_MODE = 10;
	public const int LEVELS_COMPLETED_STANDARD_MODE = 11;
	public const int LEVELS_COMPLETED_GHOST_MODE = 12;
	public const int LEVELS_COMPLETED_ARCADE_MODE = 13;
	public const int LEVELS_COMPLETED_RUSH_MODE = 14;
	public const int LEVELS_COMPLETED_SHUFFLE_MODE = 15;
	public const int LEVELS_WON_ANY_MODE = 16;
	public const int LEVELS_WON_STANDARD_MODE = 17;
	public const int LEVELS_WON_GHOST_MODE = 18;
	public const int LEVELS_WON_ARCADE_MODE = 19;
	public const int LEVELS_WON_RUSH_MODE = 20;
	public const int LEVELS_WON_SHUFFLE_MODE = 21;
	public const int DAILY_CHALLENGE_COMPLETED = 22;
	public const int POWER_UPS_USED = 23;
	public const int POWER_UP_LETTER_HINTS_USED = 24;
	public const int POWER_UP_SHUFFLE_USED = 25;
	public const int POWER_UP_TIME_USED = 26;
	public const int POWER_UP_GHOST_BUSTER_USED = 27;
	public const int POWER_UP_FREEZE_USED = 28;
	public const int POWER_UP_CATCH_EM_USED = 29;
	public const int POWER_UP_REVEAL_LETTERS_USED = 30;
	public const int UNLOCK_SHAPE = 31;
	public const int UNLOCK_LEXICON = 32;
	public const int WATCH_VIDEOAD = 33;
	public const int ROULETTE_USED = 34;
	public const int PURCHASED_SOMETHING = 35;
	public const int VISIT_HELP = 36;
	public const int ENABLE_DISABLE_AUDIO = 37;
	public const int CHANGE_LANGUAGE = 38;
	public const int GAME_CENTER_LINK_VISIT = 39;
	public const int FACEBOOK_LINK_VISIT = 40;
	public const int TWITTER_LINK_VISIT = 41;
	public const int INSTAGRAM_LINK_VISIT = 42;
	public const int SHARE_PAGE = 43;
}
