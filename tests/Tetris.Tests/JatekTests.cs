using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace Tetris.Tests
{
    /// <summary>
    /// The jobs that need the keyboard. Console.ReadKey cannot be fed in-process, so each test runs
    /// the built game (Tetris.dll beside the tests) in a pseudo-terminal made by util-linux script,
    /// types its keys there and reads back every board the game drew.
    /// </summary>
    public class JatekTests
    {
        const string Bal = "\u001b[D", Jobb = "\u001b[C", Le = "\u001b[B", Fel = "\u001b[A";

        /// <summary>
        /// One drawn board: 20 rows of 10 cells, 'R' for the falling (red) piece, '#' for a settled
        /// block, and the score printed under it.
        /// </summary>
        record Kep(string[] Sorok, int Pont)
        {
            public HashSet<(int, int)> Cellak(char jel)
            {
                HashSet<(int, int)> cellak = new HashSet<(int, int)>();
                for (int sor = 0; sor < Sorok.Length; sor++)
                {
                    for (int oszlop = 0; oszlop < Sorok[sor].Length; oszlop++)
                    {
                        if (Sorok[sor][oszlop] == jel)
                        {
                            cellak.Add((sor, oszlop));
                        }
                    }
                }
                return cellak;
            }
        }

        static string Futtat(string billentyuk)
        {
            ProcessStartInfo info = new ProcessStartInfo("script", new[] { "-qec", "dotnet Tetris.dll", "/dev/null" })
            {
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                StandardOutputEncoding = Encoding.UTF8,
            };
            // Without TERM no colour codes are written, and the red piece looks like settled blocks.
            info.Environment["TERM"] = "xterm";
            using Process folyamat = Process.Start(info)!;
            Task<string> kimenet = folyamat.StandardOutput.ReadToEndAsync();
            folyamat.StandardInput.Write(billentyuk);
            folyamat.StandardInput.Close();
            if (!folyamat.WaitForExit(30000))
            {
                folyamat.Kill(true);
                Assert.Fail("The game did not end.");
            }
            return kimenet.Result;
        }

        static List<Kep> Kepek(string kimenet)
        {
            string[] sorok = kimenet.Replace("\u001b[39;49m", "").Replace("\u001b[37m", "")
                .Replace("\u001b[31m■", "R").Replace("■", "#").Replace("\r", "").Split('\n');
            List<Kep> kepek = new List<Kep>();
            for (int i = 0; i + 22 < sorok.Length; i++)
            {
                if (sorok[i] == "+----------+" && sorok[i + 21] == "+----------+")
                {
                    string[] tabla = sorok.Skip(i + 1).Take(20).Select(sor => sor.Trim('|')).ToArray();
                    Assert.All(tabla, sor => Assert.Equal(10, sor.Length));
                    kepek.Add(new Kep(tabla, int.Parse(sorok[i + 22].Replace("Pontjaid: ", ""))));
                    i += 22;
                }
            }
            return kepek;
        }

        static HashSet<(int, int)> Eltol(HashSet<(int, int)> cellak, int sor, int oszlop)
        {
            return cellak.Select(c => (c.Item1 + sor, c.Item2 + oszlop)).ToHashSet();
        }

        /// <summary>Moves a shape to the top-left corner, so shapes can be compared wherever they are.</summary>
        static HashSet<(int, int)> Alak(IEnumerable<(int, int)> cellak)
        {
            return Eltol(cellak.ToHashSet(), -cellak.Min(c => c.Item1), -cellak.Min(c => c.Item2));
        }

        [Fact]
        public void KezdoKepernyo()
        {
            string kimenet = Futtat(" \r");
            Assert.Contains("T E T R I S\r\nIrányítás:", kimenet);
            Assert.Contains("felfele nyíl - - 90 fokos forgatás", kimenet);
            Assert.Contains("szóköz - - kilépés\r\n+----------+", kimenet);
            Kep elso = Kepek(kimenet)[0];
            Assert.Equal(0, elso.Pont);
            Assert.Empty(elso.Cellak('#'));
            Assert.Equal(4, elso.Cellak('R').Count);
            Assert.All(elso.Cellak('R'), c => Assert.InRange(c.Item1, 0, 1));
        }

        [Fact]
        public void MozgatasEsForgatas()
        {
            List<Kep> kepek = Kepek(Futtat(Bal + Jobb + Le + Fel + " \r"));
            Assert.Equal(5, kepek.Count);
            Assert.Equal(Eltol(kepek[0].Cellak('R'), 0, -1), kepek[1].Cellak('R'));
            Assert.Equal(Eltol(kepek[1].Cellak('R'), 0, 1), kepek[2].Cellak('R'));
            Assert.Equal(Eltol(kepek[2].Cellak('R'), 1, 0), kepek[3].Cellak('R'));
            // A 90 degree turn takes a block at (row, column) to (-column, row) within the shape;
            // the square's turn is itself.
            HashSet<(int, int)> forgatott = Alak(kepek[3].Cellak('R').Select(c => (-c.Item2, c.Item1)));
            Assert.Equal(forgatott, Alak(kepek[4].Cellak('R')));
            Assert.Equal(4, kepek[4].Cellak('R').Count);
        }

        [Fact]
        public void FalnakUtkozik()
        {
            // Every piece enters with its leftmost block in column 3, so the fourth move left is
            // against the wall.
            string kimenet = Futtat(Bal + Bal + Bal + Bal + " \r");
            List<Kep> kepek = Kepek(kimenet);
            Assert.Single(kimenet.Split("Arra nem mozgathatod.").Skip(1));
            Assert.Equal(0, kepek[3].Cellak('R').Min(c => c.Item2));
            Assert.Equal(kepek[3].Cellak('R'), kepek[4].Cellak('R'));
        }

        [Fact]
        public void RosszBillentyu()
        {
            string kimenet = Futtat("x" + Bal + " \r");
            List<Kep> kepek = Kepek(kimenet);
            Assert.Contains("Rossz billentyű.", kimenet);
            Assert.Equal(2, kepek.Count);
            Assert.Equal(Eltol(kepek[0].Cellak('R'), 0, -1), kepek[1].Cellak('R'));
        }

        [Fact]
        public void Kilepes()
        {
            string kimenet = Futtat(" \r");
            Assert.Contains("Kiléptél.", kimenet);
            Assert.DoesNotContain("A játéknak vége.", kimenet);
        }

        [Fact]
        public void LeesesEsJatekVege()
        {
            // Pieces only fall straight down in the middle, so no row fills; 400 moves down are
            // more than the board can take.
            string kimenet = Futtat(string.Concat(Enumerable.Repeat(Le, 400)) + "\r");
            List<Kep> kepek = Kepek(kimenet);
            Assert.Contains("A játéknak vége.", kimenet);
            Assert.DoesNotContain("Kiléptél.", kimenet);
            for (int i = 1; i < kepek.Count; i++)
            {
                Assert.Equal(4 * kepek[i].Pont / 10, kepek[i].Cellak('#').Count);
                if (kepek[i].Pont != kepek[i - 1].Pont)
                {
                    // A landing adds 10 points and turns the red piece into settled blocks.
                    Assert.Equal(kepek[i - 1].Pont + 10, kepek[i].Pont);
                    Assert.Empty(kepek[i].Cellak('R'));
                }
            }
            Assert.True(kepek[^1].Pont >= 20);
        }
    }
}
