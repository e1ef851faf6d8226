/// <summary>
/// Google Play Games achievement and leaderboard IDs. Each value must match the ID configured for
/// this game in the Play Console.
/// </summary>
public static class GPGSIds
{
	/// <summary>
	/// Each id is a const, so its value is copied at compile time into every assembly that reads it
	/// and a change needs those rebuilt; the host's static reset also skips constants.
	/// </summary>
	public const string achievement_its_even_a_longer_journey = "YOUR_ACHIEVEMENT_ID_ITS_EVEN_A_LONGER_JOURNEY";
	public const string achievement_kitty_loyal = "YOUR_ACHIEVEMENT_ID_KITTY_LOYAL";
	public const string achievement_kitty_jump_apprentice = "YOUR_ACHIEVEMENT_ID_KITTY_JUMP_APPRENTICE";
	public const string achievement_environmentalist = "YOUR_ACHIEVEMENT_ID_ENVIRONMENTALIST";
	public const string achievement_kitty_trainer = "YOUR_ACHIEVEMENT_ID_KITTY_TRAINER";
	/// <summary>
	/// The one leaderboard id; every other constant here names an achievement.
	/// </summary>
	public const string leaderboard_top_score = "YOUR_LEADERBOARD_ID_TOP_SCORE";
	public const string achievement_kitty_graduate = "YOUR_ACHIEVEMENT_ID_KITTY_GRADUATE";
	public const string achievement_its_a_long_journey = "YOUR_ACHIEVEMENT_ID_ITS_A_LONG_JOURNEY";
	public const string achievement_gotta_catch_em_all = "YOUR_ACHIEVEMENT_ID_GOTTA_CATCH_EM_ALL";
	public const string achievement_getting_a_hang_of_things = "YOUR_ACHIEVEMENT_ID_GETTING_A_HANG_OF_THINGS";
	public const string achievement_getting_better = "YOUR_ACHIEVEMENT_ID_GETTING_BETTER";
	public const string achievement_kitty_loyalist = "YOUR_ACHIEVEMENT_ID_KITTY_LOYALIST";
	public const string achievement_kitty_jump_novice = "YOUR_ACHIEVEMENT_ID_KITTY_JUMP_NOVICE";
	public const string achievement_kitty_jump_sensei = "YOUR_ACHIEVEMENT_ID_KITTY_JUMP_SENSEI";
}
