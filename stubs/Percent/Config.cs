// Stands in for Percent's Config: the game's id at the maker's services (unknown, so 0).
namespace Percent
{
    public static class Config
    {
        public const int GAME_ID = 0;
    }
}
