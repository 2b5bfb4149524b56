using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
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

        /// <summary>Makes the falling piece a T (type 4) in rotation 1 with the given blocks.</summary>
        bool[,] Polo(params (int sor, int oszlop)[] blokkok)
        {
            bool[,] ideiglenes = new bool[20, 10];
            foreach ((int sor, int oszlop) in blokkok)
            {
                ideiglenes[sor, oszlop] = true;
            }
            Mezo("ideiglenes", ideiglenes);
            Mezo("amelyik", 4);
            Mezo("forgatva", 1);
            return ideiglenes;
        }

        int Forgatva()
        {
            return (int)typeof(Tetris).GetField("forgatva", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(jatek)!;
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

            // A T pointing down is stopped by the blocks beside its stem, which is in neither
            // outer column.
            ideiglenes = new bool[20, 10];
            ideiglenes[10, 3] = ideiglenes[10, 4] = ideiglenes[10, 5] = ideiglenes[11, 4] = true;
            Mezo("ideiglenes", ideiglenes);
            jatek.Palya[11, 3] = jatek.Palya[11, 5] = true;
            elotte = (bool[,])ideiglenes.Clone();
            Hiv("BalraMozgat", ideiglenes);
            Hiv("JobbraMozgat", ideiglenes);
            Assert.Equal(elotte, ideiglenes);
            Assert.Equal(4, Regex.Matches(kimenet.ToString(), "Arra nem mozgathatod.").Count);
        }

        [Fact]
        public void ForgatasFoglaltHelyNelEsFalnal()
        {
            // The turned T would reach (16,8), a settled block, so it is pushed one column left.
            for (int sor = 16; sor < 20; sor++)
            {
                jatek.Palya[sor, 8] = jatek.Palya[sor, 9] = true;
            }
            bool[,] ideiglenes = Polo((15, 7), (16, 6), (16, 7), (17, 7));
            Hiv("Forgat");
            bool[,] vart = new bool[20, 10];
            vart[16, 5] = vart[16, 6] = vart[16, 7] = vart[17, 6] = true;
            Assert.Equal(vart, ideiglenes);
            Assert.Equal(2, Forgatva());

            // Against the left wall with a settled block on its right, the push is refused too, so
            // the turn is refused and nothing changes.
            jatek.Palya = new bool[20, 10];
            for (int sor = 16; sor < 20; sor++)
            {
                jatek.Palya[sor, 2] = true;
            }
            ideiglenes = Polo((15, 1), (16, 0), (16, 1), (17, 1));
            bool[,] elotte = (bool[,])ideiglenes.Clone();
            Assert.True(Task.Run(() => Hiv("Forgat")).Wait(TimeSpan.FromSeconds(10)), "Forgat did not return.");
            Assert.Contains("Nem lehet forgatni.", kimenet.ToString());
            Assert.Equal(elotte, ideiglenes);
            Assert.Equal(1, Forgatva());

            // A standing bar turned flat would cover (17,5), a settled block in a middle column.
            jatek.Palya = new bool[20, 10];
            jatek.Palya[17, 5] = true;
            ideiglenes = Polo((15, 4), (16, 4), (17, 4), (18, 4));
            Mezo("amelyik", 1);
            elotte = (bool[,])ideiglenes.Clone();
            Hiv("Forgat");
            Assert.Equal(2, Regex.Matches(kimenet.ToString(), "Nem lehet forgatni.").Count);
            Assert.Equal(elotte, ideiglenes);
            Assert.Equal(1, Forgatva());
        }
    }
}
