using System;

namespace Tetris
{
    /// <summary>
    /// Entry point. It runs one piece per round until the player quits or a new piece cannot enter,
    /// then waits for Enter so the final message stays visible.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            // The window size is set before the first redraw so the help text, the 22-line framed
            // board and the score fit on screen together. Only Windows lets a program set it.
            Konzol();

            Tetris game = new Tetris();

            bool kilep = false;
            bool vege = false;

            while (!kilep && !vege)
            {
                // Each call plays one whole piece, from entering the board to landing. The flags
                // come back through ref parameters so this loop can stop.
                game.Kor(ref kilep, ref vege);
            }

            if (kilep == true)
            {
                Console.WriteLine("Kiléptél.");
            }

            if (vege == true)
            {
                Console.WriteLine("A játéknak vége.");
            }
            Console.ReadLine();
        }

        static void Konzol()
        {
            if (OperatingSystem.IsWindows())
            {
                Console.WindowWidth = 45;
                Console.WindowHeight = 34;
            }
        }
    }
}
