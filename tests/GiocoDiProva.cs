using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using Gioco_cubo;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Gioco.Tests
{
    /// <summary>
    /// The real Game1 after its first frame, then stepped one Update a call on a 60 fps clock.
    /// Each step first runs MonoGame's own SDL event loop, as Game.Run does before a tick; the keys
    /// go into the list that this loop fills from key events, the mouse is the X pointer (xdotool).
    /// </summary>
    public class GiocoDiProva : Game1
    {
        const BindingFlags Interni = BindingFlags.NonPublic | BindingFlags.Instance;
        static readonly TimeSpan fotogramma = TimeSpan.FromTicks(166667);  // 1/60 s, rounded up so that 30 frames reach 500 ms
        TimeSpan orologio = TimeSpan.FromSeconds(1);

        public GiocoDiProva()
        {
            Xdotool($"mousemove {Window.ClientBounds.X} {Window.ClientBounds.Y}");
            RunOneFrame();
        }

        public void Passo(params Keys[] premuti)
        {
            var piattaforma = typeof(Game).GetField("Platform", Interni).GetValue(this);
            piattaforma.GetType().GetMethod("SdlRunLoop", Interni).Invoke(piattaforma, null);
            var tasti = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            tasti.Clear();
            tasti.AddRange(premuti);
            orologio += fotogramma;
            Update(new GameTime(orologio, fotogramma));
        }

        /// <summary>Points at (x, y) of the window and clicks, the press lasting one frame.</summary>
        public void Clic(int x, int y)
        {
            Xdotool($"mousemove {Window.ClientBounds.X + x} {Window.ClientBounds.Y + y} mousedown 1");
            Passo();
            Xdotool("mouseup 1");
        }

        /// <summary>From the main menu to the Playing screen through the Play button.</summary>
        public void Gioca()
        {
            Clic(600, 430);
            Assert.Equal("MainMenu", Stato);  // the press is seen now, the switch comes a frame later
            Passo();
            Assert.Equal("Playing", Stato);
        }

        public static void Xdotool(string comandi) => Process.Start("xdotool", comandi).WaitForExit(30000);

        public void Disegna() => Draw(new GameTime(orologio, TimeSpan.Zero));

        /// <summary>How many pixels of the back buffer in the area are of the colour, within a few steps.</summary>
        public int Conta(Color atteso, Rectangle area)
        {
            var dati = new Color[area.Width * area.Height];
            GraphicsDevice.GetBackBufferData(area, dati, 0, dati.Length);
            return Array.FindAll(dati, c => Math.Abs(c.R - atteso.R) + Math.Abs(c.G - atteso.G) + Math.Abs(c.B - atteso.B) < 24).Length;
        }

        public void Colore(Color atteso, int x, int y) =>
            Assert.True(Conta(atteso, new Rectangle(x, y, 1, 1)) == 1, $"({x}, {y}) is not {atteso}");

        public T Campo<T>(string nome) => (T)typeof(Game1).GetField(nome, Interni).GetValue(this);

        public oggetto Oggetto(string nome) => Campo<oggetto>(nome);

        public string Stato => Campo<object>("CurrentGameState").ToString();
    }
}
