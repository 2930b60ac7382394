// Stands in for Google Play Games' PlayGamesClientConfiguration and its Builder (GooglePlayGames.BasicApi).
namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}
