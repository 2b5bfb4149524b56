using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

namespace Tetris.Tests
{
    /// <summary>
    /// Rules that need a prepared board, run in-process on the game class. Its private state and
    /// methods are reached by reflection; the printed messages are caught from the console.
    /// </summary>
    public class SzabalyTests
    {
        readonly Tetris jatek = new Tetris();
        readonly StringWriter kimenet = new StringWriter();

        public SzabalyTests()
        {
            Console.SetOut(kimenet);
            Mezo("ideiglenes", new bool[20, 10]);
        }

        void Mezo(string nev, object ertek)
        {
            typeof(Tetris).GetField(nev, BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(jatek, ertek);
        }

        void Hiv(string nev, params object[] parameterek)
        {
            typeof(Tetris).GetMethod(nev, BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(jatek, parameterek);
        }

        [Fact]
        public void TeleSorokTorlodnek()
        {
            for (int oszlop = 0; oszlop < 10; oszlop++)
            {
                jatek.Palya[18, oszlop] = true;
                jatek.Palya[19, oszlop] = true;
            }
            jatek.Palya[17, 0] = true;
            jatek.Palya[16, 5] = true;
            Hiv("SorKitoltve");
            bool[,] vart = new bool[20, 10];
            vart[19, 0] = true;
            vart[18, 5] = true;
            Assert.Equal(vart, jatek.Palya);
            Assert.Equal(200, jatek.Pont);
        }

        [Fact]
        public void OldalraFoglaltHelyreNemMegy()
        {
            bool[,] ideiglenes = new bool[20, 10];
            ideiglenes[5, 4] = ideiglenes[5, 5] = ideiglenes[6, 4] = ideiglenes[6, 5] = true;
            Mezo("ideiglenes", ideiglenes);
            jatek.Palya[6, 3] = true;
            jatek.Palya[6, 6] = true;
            bool[,] elotte = (bool[,])ideiglenes.Clone();
            Hiv("BalraMozgat", ideiglenes);
            Hiv("JobbraMozgat", ideiglenes);
            Assert.Equal(elotte, ideiglenes);
            Assert.Equal(2, Regex.Matches(kimenet.ToString(), "Arra nem mozgathatod.").Count);
        }
    }
}
