using System;

namespace Constellation
{
    // The start: plays the Unity player's part (issue 14 brings the game in).
    public static class Program
    {
        public static void Main(string[] args)
        {
            Console.WriteLine(args.Length == 0 ? "Constellation" : "Constellation " + args[0]);
        }
    }
}
