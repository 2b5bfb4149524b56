/*
 * Runs a console Tetris on a 20 by 10 grid of booleans. Kor plays one piece at a time: it spawns a
 * random shape, then calls Beolvas once per key, which moves, drops or rotates the piece, and
 * redraws through Kiiras. The falling piece lives alone in ideiglenes while landed blocks live in
 * palya, and every move or rotation compares the same row and column in both grids. When the piece
 * can fall no further it is copied into palya and SorKitoltve removes full rows. forgatva must
 * always name the template currently drawn in ideiglenes, because Forgat uses it to find where the
 * piece sits on the board.
 */
using System;

namespace Tetris
{
    class Tetris
    {
        /// <summary>
        /// Templates indexed by shape (0 to 4) and rotation (0 to 3). Each template has exactly
        /// four true cells, and every rotation of a shape has the same size as its rotation 0.
        /// </summary>
        bool[,][,] formak;
        /// <summary>
        /// Landed blocks, 20 rows by 10 columns, with row 0 at the top of the drawn frame.
        /// </summary>
        bool[,] palya;
        int pont;
        /// <summary>
        /// Shape of the falling piece; Kor picks it and Forgat reads it.
        /// </summary>
        int amelyik;
        /// <summary>
        /// The falling piece alone on a grid the size of the board. A move shifts its true cells,
        /// and a collision test reads palya at the same indices.
        /// </summary>
        bool[,] ideiglenes;
        /// <summary>
        /// Rotation of the falling piece; Kor resets it to 0, and Forgat advances it and winds it
        /// back when a rotation is refused.
        /// </summary>
        int forgatva;
        /// <summary>
        /// Scratch grid where Forgat builds the rotated piece and pushes it sideways, so ideiglenes
        /// is changed only when the rotation succeeds.
        /// </summary>
        bool[,] forgatasIdeiglenes;
        /// <summary>
        /// Set by Beolvas when space is pressed and read by Kor after each key.
        /// </summary>
        bool kilep;


        public bool[,] Palya
        {
            get { return palya; }
            set { palya = value; }
        }
        public int Pont
        {
            get { return pont; }
            set { pont = value; }
        }

        /// <summary>
        /// Printed at the top of every frame by Kiiras.
        /// </summary>
        string irany = "T E T R I S\n" +
                         "Irányítás:\n " +
                         "    balra nyíl - - balra tolódik a forma\n " +
                         "    jobbra nyíl - - jobbra tolódik a forma\n " +
                         "    le nyíl - - lemegy egyet a forma\n " +
                         "    felfele nyíl - - 90 fokos forgatás\n " +
                         "    szóköz - - kilépés";

        /// <summary>
        /// Builds every template. Each rotation is made from the previous one as new[r, c] = old[c,
        /// n - 1 - r], a quarter turn counterclockwise: in a 3x3 template, old[0, 2] moves to
        /// new[0, 0].
        /// </summary>
        public Tetris()
        {
            palya = new bool[20, 10];
            pont = 0;

            kilep = false;

            formak = new bool[5, 4][,];
            //2x2
            for (int i = 0; i < formak.GetLength(1); i++)
            {
                // All four rotations of the square are filled the same way, and Forgat never
                // rotates shape 0.
                formak[0, i] = new bool[2, 2];
                for (int sor = 0; sor < formak[0, i].GetLength(0); sor++)
                {
                    for (int oszlop = 0; oszlop < formak[0, i].GetLength(1); oszlop++)
                    {
                        formak[0, i][sor, oszlop] = true;
                    }
                }
            }
            //4x1
            formak[1, 0] = new bool[4, 4];
            // The line lies in row 1 of a 4x4 box, so in rotation 0 the second row of the template
            // holds the blocks.
            for (int oszlop = 0; oszlop < formak[1, 0].GetLength(1); oszlop++)
            {
                formak[1, 0][1, oszlop] = true;
            }
            for (int i = 1; i < formak.GetLength(1); i++)
            {
                formak[1, i] = new bool[4, 4];
                for (int sor = 0; sor < formak[1, i].GetLength(0); sor++)
                {
                    for (int oszlop = 0; oszlop < formak[1, i].GetLength(1); oszlop++)
                    {
                        // For the line, new[r, c] is true only when old[c, 3 - r] is true, which
                        // means c == 1, so rotation 1 is a vertical line in column 1.
                        formak[1, i][sor, oszlop] = formak[1, i - 1][oszlop, 3 - sor];
                    }
                }
            }

            //3x2
            formak[2, 0] = new bool[3, 3];
            for (int oszlop = 0; oszlop < formak[2, 0].GetLength(1); oszlop++)
            {
                formak[2, 0][1, oszlop] = true;
            }
            // Row 1 full plus a block above its right end.
            formak[2, 0][0, 2] = true;
            for (int i = 1; i < formak.GetLength(1); i++)
            {
                formak[2, i] = new bool[3, 3];
                for (int sor = 0; sor < formak[2, i].GetLength(0); sor++)
                {
                    for (int oszlop = 0; oszlop < formak[2, i].GetLength(1); oszlop++)
                    {
                        formak[2, i][sor, oszlop] = formak[2, i - 1][oszlop, 2 - sor];
                    }
                }
            }

            //cikcakk
            formak[3, 0] = new bool[3, 3];
            // Blocks at (0,1), (0,2), (1,0) and (1,1): two offset pairs in the top two rows,
            // leaving row 2 empty in rotation 0.
            formak[3, 0][0, 1] = true;
            formak[3, 0][0, 2] = true;
            formak[3, 0][1, 0] = true;
            formak[3, 0][1, 1] = true;
            for (int i = 1; i < formak.GetLength(1); i++)
            {
                formak[3, i] = new bool[3, 3];
                for (int sor = 0; sor < formak[3, i].GetLength(0); sor++)
                {
                    for (int oszlop = 0; oszlop < formak[3, i].GetLength(1); oszlop++)
                    {
                        formak[3, i][sor, oszlop] = formak[3, i - 1][oszlop, 2 - sor];
                    }
                }
            }
            //hátracsúszó
            formak[4, 0] = new bool[3, 3];
            for (int oszlop = 0; oszlop < formak[4, 0].GetLength(1); oszlop++)
            {
                formak[4, 0][1, oszlop] = true;
            }
            // Row 1 full plus a block above its middle cell.
            formak[4, 0][0, 1] = true;
            for (int i = 1; i < formak.GetLength(1); i++)
            {
                formak[4, i] = new bool[3, 3];
                for (int sor = 0; sor < formak[4, i].GetLength(0); sor++)
                {
                    for (int oszlop = 0; oszlop < formak[4, i].GetLength(1); oszlop++)
                    {
                        formak[4, i][sor, oszlop] = formak[4, i - 1][oszlop, 2 - sor];
                    }
                }
            }

        }
        /// <summary>
        /// Waits until one of the five handled keys arrives, so each call performs exactly one
        /// action. Other keys print a message and the wait starts again. Space only sets kilep and
        /// leaves the piece where it is.
        /// </summary>
        public void Beolvas()
        {

            bool egyszer = false; //arra kell hogy csak egyet leptessen

            while (!egyszer)
            {
                ConsoleKeyInfo key = Console.ReadKey();

                switch (key.Key)
                {
                    case ConsoleKey.UpArrow:
                        Forgat();
                        egyszer = true;
                        break;
                    case ConsoleKey.DownArrow:
                        LefeleMozgat();
                        egyszer = true;
                        break;
                    case ConsoleKey.RightArrow:
                        JobbraMozgat(ideiglenes);
                        egyszer = true;
                        break;
                    case ConsoleKey.LeftArrow:
                        BalraMozgat(ideiglenes);
                        egyszer = true;
                        break;
                    case ConsoleKey.Spacebar:
                        kilep = true;
                        egyszer = true;
                        break;
                    default:
                        Console.WriteLine("Rossz billentyű.");
                        break;
                }
            }
        }
        /// <summary>
        /// Takes four (row, column) pairs, keeps only the blocks in the largest column and returns
        /// true if any of them is past column 9 or overlaps a landed block. It tests overlap at the
        /// given cells, not the cells next to them. Example: blocks in columns 4, 5 and 5 give two
        /// blocks tested, both in column 5.
        /// </summary>
        private bool JobbrolUtkozik(int[,] vizsgalando)
        {
            int hanyadik = 0;
            for (int i = 0; i < vizsgalando.GetLength(0); i++)
            {
                if (vizsgalando[i, 1] > hanyadik)
                {
                    hanyadik = vizsgalando[i, 1];
                }
            }
            int hany = 0;
            for (int j = 0; j < vizsgalando.GetLength(0); j++)
            {
                if (vizsgalando[j, 1] == hanyadik)
                {
                    hany++;
                }
            }
            int[,] metszet = new int[hany, 2];
            int metszetIndex = 0;
            for (int j = 0; j < vizsgalando.GetLength(0); j++)
            {
                if (vizsgalando[j, 1] == hanyadik)
                {
                    metszet[metszetIndex, 0] = vizsgalando[j, 0];
                    metszet[metszetIndex, 1] = vizsgalando[j, 1];
                    metszetIndex++;
                }
            }
            bool utkozik = false;
            int indexMetszet = 0;
            while (indexMetszet < metszet.GetLength(0) && utkozik == false)
            {
                // The || stops before palya is read when the column is past 9, so column 10 is
                // never used as an index.
                if (metszet[indexMetszet, 1] > 9 || palya[metszet[indexMetszet, 0], metszet[indexMetszet, 1]] == true)
                {
                    utkozik = true;
                }
                indexMetszet++;
            }
            return utkozik;
        }
        /// <summary>
        /// Mirror of JobbrolUtkozik. It keeps the blocks in the smallest column, starting the
        /// search at 9, and flags columns below 0 or overlaps with palya.
        /// </summary>
        private bool BalrolUtkozik(int[,] vizsgalando)
        {
            int hanyadik = 9;
            for (int i = 0; i < vizsgalando.GetLength(0); i++)
            {
                if (vizsgalando[i, 1] < hanyadik)
                {
                    hanyadik = vizsgalando[i, 1];
                }
            }
            int hany = 0;
            for (int j = 0; j < vizsgalando.GetLength(0); j++)
            {
                if (vizsgalando[j, 1] == hanyadik)
                {
                    hany++;
                }
            }
            int[,] metszet = new int[hany, 2];
            int metszetIndex = 0;
            for (int j = 0; j < vizsgalando.GetLength(0); j++)
            {
                if (vizsgalando[j, 1] == hanyadik)
                {
                    metszet[metszetIndex, 0] = vizsgalando[j, 0];
                    metszet[metszetIndex, 1] = vizsgalando[j, 1];
                    metszetIndex++;
                }
            }
            bool utkozik = false;
            int indexMetszet = 0;
            while (indexMetszet < metszet.GetLength(0) && utkozik == false)
            {
                // The column < 0 test comes first, so palya is not read with a negative column.
                if (metszet[indexMetszet, 1] < 0 || palya[metszet[indexMetszet, 0], metszet[indexMetszet, 1]] == true)
                {
                    utkozik = true;
                }
                indexMetszet++;
            }
            return utkozik;
        }
        /// <summary>
        /// True when any block of the falling piece is on row 19 or has a landed block directly
        /// below it. The row test comes first, so row 20 is never read.
        /// </summary>
        private bool AlulrolUtkozik()
        {
            int[,] koordinatak = FormaKoord(ideiglenes);
            bool leert = false;
            int index = 0;
            while (leert == false && index < koordinatak.GetLength(0))
            {
                if (koordinatak[index, 0] + 1 > 19 || palya[koordinatak[index, 0] + 1, koordinatak[index, 1]] == true)
                {
                    leert = true;
                }
                index++;
            }
            return leert;
        }
        /// <summary>
        /// Shifts the piece one column right. The blocks in the rightmost column are tested against
        /// the wall, and every block against the settled blocks. If the move is blocked, the
        /// matrix is left unchanged.
        /// </summary>
        private void JobbraMozgat(bool[,] booleanMatrix)
        {
            int[,] koordinatak = FormaKoord(booleanMatrix);
            int hanyadik = 0;
            for (int i = 0; i < koordinatak.GetLength(0); i++)
            {
                if (koordinatak[i, 1] > hanyadik)
                {
                    hanyadik = koordinatak[i, 1];
                }
            }
            int hany = 0;
            for (int j = 0; j < koordinatak.GetLength(0); j++)
            {
                if (koordinatak[j, 1] == hanyadik)
                {
                    hany++;
                }
            }
            int[,] metszet = new int[hany, 2];
            int metszetIndex = 0;
            for (int j = 0; j < koordinatak.GetLength(0); j++)
            {
                if (koordinatak[j, 1] == hanyadik)
                {
                    metszet[metszetIndex, 0] = koordinatak[j, 0];
                    metszet[metszetIndex, 1] = koordinatak[j, 1];
                    metszetIndex++;
                }
            }
            // Only the rightmost column can reach the wall. Once it is known to be at most 8,
            // every block's column + 1 is a valid index.
            bool szabad = true;
            int indexMetszet = 0;
            while (indexMetszet < metszet.GetLength(0) & szabad == true)
            {
                if (metszet[indexMetszet, 1] + 1 > 9)
                {
                    szabad = false;
                }
                indexMetszet++;
            }
            // Every block, not only the rightmost ones, is tested, because a block in a lower or
            // higher row can meet a landed block that the rightmost column does not touch.
            for (int i = 0; i < koordinatak.GetLength(0) & szabad == true; i++)
            {
                if (palya[koordinatak[i, 0], koordinatak[i, 1] + 1] == true)
                {
                    szabad = false;
                }
            }
            if (szabad == true)
            {
                // Runs from the last coordinate back to the first, so within a row the rightmost
                // block moves first. Example: blocks at columns 3 and 4 go to 5, then 4, ending at
                // 4 and 5. Going forward would set 4 and clear 3, then set 5 and clear 4, losing a
                // block.
                for (int i = koordinatak.GetLength(0) - 1; i > -1; i--)
                {
                    booleanMatrix[koordinatak[i, 0], koordinatak[i, 1] + 1] = true;
                    booleanMatrix[koordinatak[i, 0], koordinatak[i, 1]] = false;
                }
            }
            else
            {
                // The message is printed and the matrix is left unchanged, which lets Forgat
                // detect the refusal by comparing columns.
                Console.WriteLine("Arra nem mozgathatod.");
            }
        }
        /// <summary>
        /// The mirror of the right move, testing the leftmost blocks against column 0 and every block
        /// against the settled blocks to its left.
        /// </summary>
        private void BalraMozgat(bool[,] booleanMatrix)
        {
            int[,] koordinatak = FormaKoord(booleanMatrix);
            int hanyadik = 9;
            for (int i = 0; i < koordinatak.GetLength(0); i++)
            {
                if (koordinatak[i, 1] < hanyadik)
                {
                    hanyadik = koordinatak[i, 1];
                }
            }
            int hany = 0;
            for (int j = 0; j < koordinatak.GetLength(0); j++)
            {
                if (koordinatak[j, 1] == hanyadik)
                {
                    hany++;
                }
            }
            int[,] metszet = new int[hany, 2];
            int metszetIndex = 0;
            for (int j = 0; j < koordinatak.GetLength(0); j++)
            {
                if (koordinatak[j, 1] == hanyadik)
                {
                    metszet[metszetIndex, 0] = koordinatak[j, 0];
                    metszet[metszetIndex, 1] = koordinatak[j, 1];
                    metszetIndex++;
                }
            }
            bool szabad = true;
            int indexMetszet = 0;
            // Only the leftmost column can reach column 0, so once it is at least 1 every column -
            // 1 is a valid index.
            while (indexMetszet < metszet.GetLength(0) & szabad == true)
            {
                if (metszet[indexMetszet, 1] - 1 < 0)
                {
                    szabad = false;
                }
                indexMetszet++;
            }
            for (int i = 0; i < koordinatak.GetLength(0) & szabad == true; i++)
            {
                if (palya[koordinatak[i, 0], koordinatak[i, 1] - 1] == true)
                {
                    szabad = false;
                }
            }
            if (szabad == true)
            {
                // Runs forward, so within a row the leftmost block moves first. Blocks at 3 and 4
                // become 2, then 3; going backward would lose one.
                for (int i = 0; i < koordinatak.GetLength(0); i++)
                {
                    booleanMatrix[koordinatak[i, 0], koordinatak[i, 1] - 1] = true;
                    booleanMatrix[koordinatak[i, 0], koordinatak[i, 1]] = false;
                }
            }
            else
            {
                Console.WriteLine("Arra nem mozgathatod.");
            }
        }
        /// <summary>
        /// Makes no collision test of its own. Kor reads a key only while AlulrolUtkozik has found
        /// the row below free, so the target cells are empty when this runs.
        /// </summary>
        private void LefeleMozgat()
        {
            int[,] koordinatak = FormaKoord(ideiglenes);
            // Runs from the bottom block up for the same reason as the right move. Blocks in rows
            // 0 and 1 of one column end in rows 1 and 2.
            for (int i = koordinatak.GetLength(0) - 1; i > -1; i--)
            {
                ideiglenes[koordinatak[i, 0] + 1, koordinatak[i, 1]] = true;
                ideiglenes[koordinatak[i, 0], koordinatak[i, 1]] = false;
            }
        }

        /// <summary>
        /// Rotates the falling piece to the next template in place. It finds where the current
        /// template's box sits on the board, lays the next rotation in the same box, pushes it
        /// sideways out of collisions and copies it into ideiglenes only if nothing blocks it. The
        /// square (shape 0) is skipped.
        /// </summary>
        private void Forgat()
        {
            if (amelyik > 0)
            {
                forgatasIdeiglenes = new bool[20, 10];
                int[,] eredetiKoord = FormaKoord(ideiglenes);
                int origoSor = 0;
                int origoOszlop = 0;
                bool megvan = false;
                // Finds the first true cell of the current template in row-major order. FormaKoord
                // scans the board in the same order, so its first block is that same cell.
                for (int sIndex = 0; !megvan && sIndex < formak[amelyik, forgatva].GetLength(0); sIndex++)
                {
                    for (int oIndex = 0; !megvan && oIndex < formak[amelyik, forgatva].GetLength(1); oIndex++)
                    {
                        if (formak[amelyik, forgatva][sIndex, oIndex] == true)
                        {
                            megvan = true;
                            origoSor = sIndex;
                            origoOszlop = oIndex;
                        }
                    }
                }
                // Subtracting gives the top-left corner of the template box on the board. Example:
                // a piece from shape 4 in rotation 0 has its first true cell at (0,1); if its
                // first block is at (5,4), the box starts at (5,3).
                int elsolepoz_sor = eredetiKoord[0, 0]- origoSor;
                int elsolepoz_oszl = eredetiKoord[0, 1] - origoOszlop;
                // Far corner of the box, using the current template's size, which the next
                // rotation shares.
                int uj_sor = elsolepoz_sor + formak[amelyik, forgatva].GetLength(0) - 1;
                int uj_oszlop = elsolepoz_oszl + formak[amelyik, forgatva].GetLength(1) - 1;
                // Shifts the box so it lies inside columns 0 to 9 and above row 20 before the
                // rotated template is written into it.
                while (elsolepoz_oszl < 0)
                {
                    elsolepoz_oszl++;
                }
                while (uj_oszlop > 9)
                {
                    uj_oszlop--;
                    elsolepoz_oszl--;
                }
                while (uj_sor > 19)
                {
                    uj_sor--;
                    elsolepoz_sor--;
                }
                // Advanced before the new template is read. Every refusal path below calls
                // ForgatasIndexeMinusz once, so forgatva again matches what ideiglenes shows.
                ForgatasIndexe();
                int[,] koordinatak = new int[4, 2];
                int indexkoordinata = 0;
                for (int s = 0; s < formak[amelyik, forgatva].GetLength(0); s++)
                {
                    for (int o = 0; o < formak[amelyik, forgatva].GetLength(1); o++)
                    {
                        // Writes the false cells as well; the grid is new, so nothing else is in
                        // it.
                        forgatasIdeiglenes[s + elsolepoz_sor, o + elsolepoz_oszl] = formak[amelyik, forgatva][s, o];
                        if (formak[amelyik, forgatva][s, o] == true)
                        {
                            koordinatak[indexkoordinata, 0] = s + elsolepoz_sor;
                            koordinatak[indexkoordinata, 1] = o + elsolepoz_oszl;
                            indexkoordinata++;
                        }
                    }
                }
                // Each side test checks only its own outer column of the rotated piece against
                // palya.
                bool jobbrolU = JobbrolUtkozik(koordinatak);
                bool balrolU = BalrolUtkozik(koordinatak);
                bool hibaForgatas = false;
                // Blocked on both sides, so no sideways push can help.
                if (jobbrolU == true & balrolU == true)
                {
                    hibaForgatas = true;
                    Console.WriteLine("Nem lehet forgatni.");
                    ForgatasIndexeMinusz();
                }
                else if (jobbrolU == true)
                {
                    // If the right side collides, the rotated copy is moved left one column at a
                    // time. A collision on the other side, or a push that is refused, cancels the
                    // rotation.
                    while (jobbrolU == true && hibaForgatas == false)
                    {
                        int elozoOszlop = FormaKoord(forgatasIdeiglenes)[0, 1];
                        BalraMozgat(forgatasIdeiglenes);
                        int[,] vizsgalando = FormaKoord(forgatasIdeiglenes);
                        jobbrolU = JobbrolUtkozik(vizsgalando);
                        balrolU = BalrolUtkozik(vizsgalando);
                        if (balrolU == true || vizsgalando[0, 1] == elozoOszlop)
                        {
                            hibaForgatas = true;
                            Console.WriteLine("Nem lehet forgatni.");
                            ForgatasIndexeMinusz();
                        }
                    }
                }
                else if (balrolU == true)
                {
                    // Mirror of the left push: moves right one column at a time while the left
                    // column collides.
                    while (balrolU == true && hibaForgatas == false)
                    {
                        // The column of the first block, kept so an unchanged column after
                        // JobbraMozgat shows that the push was refused.
                        int elozoOszlop = FormaKoord(forgatasIdeiglenes)[0, 1];
                        JobbraMozgat(forgatasIdeiglenes);
                        int[,] vizsgalando = FormaKoord(forgatasIdeiglenes);
                        balrolU = BalrolUtkozik(vizsgalando);
                        jobbrolU = JobbrolUtkozik(vizsgalando);
                        if (jobbrolU == true || vizsgalando[0, 1] == elozoOszlop)
                        {
                            hibaForgatas = true;
                            Console.WriteLine("Nem lehet forgatni.");
                            ForgatasIndexeMinusz();
                        }
                    }
                }
                // The side checks look only at the outer columns, so a block in a middle column
                // that lands on a settled block also cancels the rotation.
                int[,] forgatott = FormaKoord(forgatasIdeiglenes);
                // Runs only if no earlier step refused the rotation, so the index is wound back at
                // most once.
                for (int i = 0; i < forgatott.GetLength(0) && hibaForgatas == false; i++)
                {
                    if (palya[forgatott[i, 0], forgatott[i, 1]] == true)
                    {
                        hibaForgatas = true;
                        Console.WriteLine("Nem lehet forgatni.");
                        ForgatasIndexeMinusz();
                    }
                }
                // Copied cell by cell into the existing ideiglenes rather than swapping grids, so
                // forgatasIdeiglenes remains a scratch grid that is only read here.
                if (hibaForgatas == false)
                {
                    for (int sor = 0; sor < ideiglenes.GetLength(0); sor++)
                    {
                        for (int oszlop = 0; oszlop < ideiglenes.GetLength(1); oszlop++)
                        {
                            ideiglenes[sor, oszlop] = forgatasIdeiglenes[sor, oszlop];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cycles through 0 to 3; after 3 comes 0.
        /// </summary>
        private void ForgatasIndexe()
        {
            forgatva += 1;
            if (forgatva > 3)
            {
                forgatva = 0;
            }
        }
        /// <summary>
        /// Inverse of ForgatasIndexe; 0 wraps to 3.
        /// </summary>
        private void ForgatasIndexeMinusz()
        {
            forgatva -= 1;
            if (forgatva < 0)
            {
                forgatva = 3;
            }
        }
        /// <summary>
        /// Returns the (row, column) of up to four true cells in row-major order: top row first,
        /// left to right within a row. The move loops and Forgat depend on this order. With fewer
        /// than four blocks, the remaining rows stay (0, 0).
        /// </summary>
        private int[,] FormaKoord(bool[,] booleanMatrix)
        {
            int[,] koord = new int[4, 2]; //a 4 db négyzet koordinátájának tárolása
            int indexKoord = 0; //hanyas indexbe irja a kord-ot 
            bool szamolt = false; //több kell-e koldináta
            for (int sorIndex = 0; sorIndex < booleanMatrix.GetLength(0) && szamolt == false; sorIndex++)
            {
                for (int oszlopIndex = 0; oszlopIndex < booleanMatrix.GetLength(1) && szamolt == false; oszlopIndex++)
                {
                    if (booleanMatrix[sorIndex, oszlopIndex] == true)
                    {
                        koord[indexKoord, 0] = sorIndex;
                        koord[indexKoord, 1] = oszlopIndex;
                        indexKoord++;
                    }
                    if (indexKoord > 3)
                    {
                        szamolt = true;
                    }
                }
            }
            return koord;
        }
        /// <summary>
        /// Scans rows from the bottom up, clears each full row, adds 100 points and drops
        /// everything above it by one row, redrawing after each cleared row.
        /// </summary>
        private void SorKitoltve()
        {
            for (int sorIndex = palya.GetLength(0) - 1; sorIndex > -1; sorIndex--)
            {
                bool telitve = true;
                int oszlopIndex = 0;
                while (telitve && oszlopIndex < palya.GetLength(1))
                {
                    if (palya[sorIndex, oszlopIndex] == false)
                    {
                        telitve = false;
                    }
                    // A row is known to be full only when column 9 is reached still full, which
                    // ties this test to a width of 10.
                    if (oszlopIndex == 9 && telitve == true)
                    {
                        for (int oszlop = 0; oszlop < palya.GetLength(1); oszlop++)
                        {
                            palya[sorIndex, oszlop] = false;
                        }

                        pont += 100;

                        // Runs from the row just above the cleared one up to row 0, copying each
                        // row down and emptying the copied one, so row 0 ends empty.
                        for (int sor = sorIndex - 1; sor > -1; sor--)
                        {
                            for (int oszlop = 0; oszlop < palya.GetLength(1); oszlop++)
                            {
                                palya[sor + 1, oszlop] = palya[sor, oszlop];
                                palya[sor, oszlop] = false;
                            }
                        }
                        // Cancels the loop's decrement so the same index is tested again, now
                        // holding the row that dropped into it. Example: with rows 18 and 19 full,
                        // row 19 is cleared, row 18 drops into 19, and row 19 is cleared again for
                        // 200 points.
                        sorIndex += 1;
                        Kiiras();
                    }
                    oszlopIndex++;
                }
            }
        }
        /// <summary>
        /// Plays one piece from spawn to landing, to a quit or to game over, then returns. Main
        /// calls it again until one of the two ref flags is set.
        /// </summary>
        public void Kor(ref bool kilepes, ref bool jatekVege)
        {
            Random random = new Random();
            forgatva = 0;
            // Next(0, 5) returns 0 to 4, one value for each shape.
            amelyik = random.Next(0, 5);
            ideiglenes = new bool[20, 10];
            // Copies the top two rows of rotation 0 into columns 3 onward. Those rows hold every
            // block: the line's 4x4 box keeps its blocks in row 1, and the third row of each 3x3
            // rotation 0 is empty.
            for (int sor = 0; sor < 2; sor++)
            {
                for (int oszlopIndex = 3; oszlopIndex < formak[amelyik, 0].GetLength(1) + 3; oszlopIndex++)
                {
                    ideiglenes[sor, oszlopIndex] = formak[amelyik, 0][sor, oszlopIndex - 3];
                }
            }
            Kiiras();
            // Game over when the new piece already rests on row 19 or on a landed block, before
            // any key is read.
            bool forma_vege = AlulrolUtkozik();
            if (forma_vege == true)
            {
                jatekVege = true;
            }

            if (jatekVege == false)
            {
                while (forma_vege == false && kilepes == false)
                {
                    Beolvas();
                    if (kilep)
                    {
                        kilepes = true;
                    }
                    else
                    {
                        // Tested after every action, so a piece lands as soon as a move or
                        // rotation leaves it resting on something, with no further key.
                        forma_vege = AlulrolUtkozik();
                        if (forma_vege == true)
                        {
                            // Each landed piece scores 10; full rows add 100 each in SorKitoltve.
                            pont += 10;
                            int[,] koordinatak = FormaKoord(ideiglenes);
                            int index = 0;
                            while (index < koordinatak.GetLength(0))
                            {
                                palya[koordinatak[index, 0], koordinatak[index, 1]] = true;
                                index++;
                            }
                            Kiiras();
                            SorKitoltve();
                        }
                        else
                        {
                            Kiiras();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Prints the help text, a framed board and the score below the previous output, without
        /// clearing the screen. Landed blocks are tested first and use the current color, while the
        /// falling piece is drawn red and the color is then set to white.
        /// </summary>
        private void Kiiras()
        {
            Console.WriteLine(irany);
            Console.WriteLine("+----------+");
            for (int sorIndex = 0; sorIndex < palya.GetLength(0); sorIndex++)
            {
                Console.Write("|");
                for (int oszlopIndex = 0; oszlopIndex < palya.GetLength(1); oszlopIndex++)
                {
                    if (palya[sorIndex, oszlopIndex] == true)
                    {
                        Console.Write("■");
                    }
                    else if (ideiglenes[sorIndex, oszlopIndex] == true)
                    {
                        Console.ForegroundColor = ConsoleColor.Red;
                        Console.Write("■");
                        Console.ForegroundColor = ConsoleColor.White;
                    }
                    else
                    {
                        Console.Write(" ");
                    }
                }
                Console.WriteLine("|");
            }
            Console.WriteLine("+----------+");
            Console.WriteLine("Pontjaid: " + pont.ToString());
            Console.WriteLine("\n\n");
        }
    }
}
