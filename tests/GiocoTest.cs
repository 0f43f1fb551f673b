/*
 * Drives the real game through GiocoDiProva, one 60 fps Update per Passo, and checks each job by
 * reading Game1's private fields and sampling back-buffer pixels. Each test builds a fresh game,
 * and most enter Playing with Gioca first. Step counts encode speeds and timings, so changing one
 * in Game1 shifts the expected numbers. The Escape test instead runs the built game as its own
 * process.
 */
using System;
using System.Diagnostics;
using System.IO;
using Gioco_cubo;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Gioco.Tests
{
    /// <summary>The jobs of the game, each from the main menu as a player reaches it.</summary>
    public class GiocoTest
    {
        // The placeholders' colours (src/Content), and the score's yellow.
        static readonly Color Sfondo = new Color(0x87, 0xce, 0xeb),
            Fine = new Color(0x5d, 0x40, 0x37), Personaggio = new Color(0x15, 0x65, 0xc0),
            Nemico = new Color(0xc6, 0x28, 0x28), Morto = new Color(0x42, 0x42, 0x42),
            Blocco = new Color(0x79, 0x55, 0x48), Freccia1 = new Color(0x6a, 0x1b, 0x9a),
            Freccia2 = new Color(0x00, 0x83, 0x8f);
        /// <summary>
        /// The tests only require more than 50 yellow pixels in this area, not any particular pixel
        /// of the text.
        /// </summary>
        static readonly Rectangle Scritta = new Rectangle(100, 100, 250, 40);

        [Fact]
        public void IlBottonePlayPortaAlGioco()
        {
            using var gioco = new GiocoDiProva();
            gioco.Clic(390, 350);  // 60 px left of and 50 px above the button
            // This step gives a counted press the frame it needs to switch state, yet the menu
            // must remain.
            gioco.Passo();
            Assert.Equal("MainMenu", gioco.Stato);
            gioco.Gioca();
            gioco.Passo();
            gioco.Disegna();
            gioco.Colore(Sfondo, 700, 200);
            Assert.True(gioco.Conta(Color.Yellow, Scritta) > 50);  // "Punteggio: 0"
            gioco.Colore(Personaggio, 100, 810);
            gioco.Colore(Nemico, 1250, 775);
            gioco.Colore(Blocco, 1245, 810);
            gioco.Colore(Freccia1, 1250, 500);
            gioco.Colore(Freccia2, 1250, 300);
        }

        [Fact]
        public void AeDMuovonoNelloSchermo()
        {
            using var gioco = new GiocoDiProva();
            gioco.Gioca();
            var personaggio = gioco.Oggetto("personaggio");
            gioco.Passo(Keys.D, Keys.W);  // W keeps the character over the block
            Assert.Equal(110, personaggio.posizione.X);
            for (int i = 0; i < 120; i++) gioco.Passo(Keys.D, Keys.W);
            // From 110, 114 steps reach 1250; the other 6 show that X is held at the right edge.
            Assert.Equal(1250, personaggio.posizione.X);
            gioco.Passo(Keys.A, Keys.W);
            Assert.Equal(1240, personaggio.posizione.X);
            for (int i = 0; i < 130; i++) gioco.Passo(Keys.A, Keys.W);
            // 130 steps of 10 exceed the 1240 left to go, so X stops at 0.
            Assert.Equal(0, personaggio.posizione.X);
        }

        [Fact]
        public void WSaltaFinoA710ERicade()
        {
            using var gioco = new GiocoDiProva();
            gioco.Gioca();
            var personaggio = gioco.Oggetto("personaggio");
            gioco.Passo(Keys.W);
            Assert.Equal(800, personaggio.posizione.Y);
            for (int i = 0; i < 10; i++) gioco.Passo(Keys.W);
            // Each held frame lifts Y by 10: 800 after one, 710 after eleven.
            Assert.Equal(710, personaggio.posizione.Y);
            gioco.Passo();
            // Released, the character comes down 10 a frame, back to 810 after eleven.
            Assert.Equal(720, personaggio.posizione.Y);
            for (int i = 0; i < 10; i++) gioco.Passo();
            Assert.Equal(810, personaggio.posizione.Y);
        }

        [Fact]
        public void IlNemicoColpitoVale50()
        {
            using var gioco = new GiocoDiProva();
            gioco.Gioca();
            var nemico = gioco.Oggetto("nemico");
            var morto = gioco.Oggetto("morto");
            gioco.Passo();
            Assert.Equal(1250, nemico.posizione.X);
            for (int i = 0; i < 125; i++) gioco.Passo();
            Assert.Equal(0, nemico.posizione.X);  // 10 px a frame
            gioco.Passo();
            // The next step wraps the enemy from 0 to the right edge.
            Assert.Equal(1250, nemico.posizione.X);
            gioco.Passo(Keys.Space);
            // The loop stops on the frame the enemy dies; the 100-step cap turns a miss into a
            // failed assertion.
            for (int i = 0; nemico.vivo && i < 100; i++) gioco.Passo();
            Assert.False(nemico.vivo);
            Assert.Equal(50, gioco.Campo<int>("punteggio"));
            Assert.True(morto.vivo);
            Assert.Equal(nemico.posizione, morto.posizione);
            gioco.Disegna();
            gioco.Colore(Morto, (int)morto.posizione.X, 810);
            // Counting the hit frame, 29 steps plus the next make 30 frames of 166667 ticks, just
            // past 500 ms.
            for (int i = 0; i < 29; i++) gioco.Passo();
            Assert.False(nemico.vivo);
            gioco.Passo();  // 500 ms after the hit
            Assert.True(nemico.vivo);
            Assert.Equal(1250, nemico.posizione.X);
        }

        [Fact]
        public void IlBloccoUccideATerraMaNonInVolo()
        {
            using var gioco = new GiocoDiProva();
            gioco.Gioca();
            var personaggio = gioco.Oggetto("personaggio");
            var blocco = gioco.Oggetto("blocco");
            gioco.Passo(Keys.W);
            Assert.Equal(1245, blocco.posizione.X);
            for (int i = 0; i < 249; i++) gioco.Passo(Keys.W);  // the block passes under the jump
            Assert.Equal(0, blocco.posizione.X);  // 5 px a frame
            gioco.Passo(Keys.W);
            gioco.Passo(Keys.W);
            // Two more steps bring the block round to 1245 again.
            Assert.Equal(1245, blocco.posizione.X);
            Assert.True(personaggio.vivo);
            // Released, the character falls to the ground; the loop stops on the frame the block
            // kills it.
            for (int i = 0; personaggio.vivo && i < 300; i++) gioco.Passo();
            Assert.False(personaggio.vivo);
            Assert.Equal(810, personaggio.posizione.Y);
            gioco.Disegna();
            gioco.Colore(Morto, (int)personaggio.posizione.X, 810);
            // After 119 steps the end screen is not drawn yet; the 120th, just past 2 s, brings
            // it.
            for (int i = 0; i < 119; i++) gioco.Passo();
            gioco.Disegna();
            Assert.Equal(0, gioco.Conta(Fine, new Rectangle(700, 400, 1, 1)));
            gioco.Passo();  // 2000 ms after the hit
            gioco.Disegna();
            gioco.Colore(Fine, 700, 400);
            Assert.True(gioco.Conta(Color.Yellow, Scritta) > 50);
        }

        [Fact]
        public void LeFrecceAttraversanoEDRitornano()
        {
            using var gioco = new GiocoDiProva();
            gioco.Gioca();
            var freccia1 = gioco.Oggetto("freccia1");
            var freccia2 = gioco.Oggetto("freccia2");
            gioco.Passo();
            gioco.Passo();
            Assert.Equal(new Vector2(1235, 500), freccia1.posizione);
            Assert.Equal(new Vector2(1230, 300), freccia2.posizione);
            for (int i = 0; i < 83; i++) gioco.Passo();
            Assert.Equal(1250, freccia1.posizione.X);  // past the left edge after 84 steps of 15
            Assert.Equal(830, freccia2.posizione.X);  // round after 63 steps of 20, then 21 more
        }

        [Fact]
        public void EscChiudeIlGioco()
        {
            // The game as Program.Main runs it, in a process of its own, with Escape from the X keyboard.
            using var gioco = Process.Start("dotnet", Path.Combine(AppContext.BaseDirectory, "Gioco.dll"));
            GiocoDiProva.Xdotool("search --sync --onlyvisible --name ^Gioco$ mousemove --window %1 100 100 keydown Escape");
            bool uscito = gioco.WaitForExit(20000);
            // Released whatever the outcome, so the X keyboard keeps no held Escape for later
            // tests.
            GiocoDiProva.Xdotool("keyup Escape");
            // A game still running after 20 s is killed.
            if (!uscito) gioco.Kill();
            Assert.True(uscito);
        }

        [Fact]
        public void RegoleDelloSchermoEDelleCollisioni()
        {
            using var gioco = new GiocoDiProva();
            // Each check builds its own shape with origin (30, 45), so checks do not share
            // positions.
            oggetto Forma(float x, float y) => new oggetto { posizione = new Vector2(x, y), origine = new Vector2(30, 45) };
            void Dentro(float x, float y, float xAtteso, float yAtteso, bool cambiato)
            {
                var forma = Forma(x, y);
                Assert.Equal(cambiato, gioco.inschermo(forma));
                Assert.Equal(new Vector2(xAtteso, yAtteso), forma.posizione);
            }
            // X is clamped to 0..1250 and Y below 0 to 0, while Y past the bottom wraps to 0;
            // (1250, 900) is left unchanged.
            Dentro(-5, 300, 0, 300, true);
            Dentro(1260, 300, 1250, 300, true);
            Dentro(100, -5, 100, 0, true);
            Dentro(100, 901, 100, 0, true);  // wraps to the top
            Dentro(1250, 900, 1250, 900, false);
            void Scorre(float x, float xAtteso, bool cambiato)
            {
                var forma = Forma(x, 810);
                Assert.Equal(cambiato, gioco.inschermo2(forma));
                Assert.Equal(xAtteso, forma.posizione.X);
            }
            // Here only X changes: below 0 wraps to 1250, above 1250 clamps to 1250.
            Scorre(-1, 1250, true);
            Scorre(1260, 1250, true);
            Scorre(0, 0, false);
            var blocco = new oggetto { posizione = new Vector2(155, 810), origine = new Vector2(25, 25) };
            // At X 155 the centres are exactly 55 apart, which counts as a hit; 156 does not.
            Assert.True(gioco.collisione(Forma(100, 810), blocco));  // radii 30 + 25 = 55
            blocco.posizione.X = 156;
            Assert.False(gioco.collisione(Forma(100, 810), blocco));
        }
    }
}
