/*
 * Entry point: creates the game, runs its loop, then disposes it.
 */
namespace Bullet60k
{
    static class TMain
    {

        static void Main(string[] args)
        {
            using (var game = new TBullet60k())
                game.Run();
        }
    }
}
