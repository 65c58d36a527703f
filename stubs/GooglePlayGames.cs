// Stand-in for the Google Play Games plug-in: the namespace, its platform type, and the leaderboard ids the game names (made up).
namespace GooglePlayGames
{
    public class PlayGamesPlatform { }
}

public static class GPGSIds
{
    public const string leaderboard_most_runs_in_single_game = "standin_leaderboard_most_runs";
    public const string leaderboard_missions_completed = "standin_leaderboard_missions";
}
