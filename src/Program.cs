/*
 * Entry point that only loads the preferences through Globals, then returns.
 */
namespace dummyReader
{
    static class Program
    {
        static void Main()
        {
            Globals.ReadPreferences();
        }
    }
}
