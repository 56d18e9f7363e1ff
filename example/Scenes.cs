/*
 * Builds the game's scenes from the real components, as the scene files would.
 */
public static class Scenes
{
    public static void Register()
    {
    }
}
