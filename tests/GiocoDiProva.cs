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
        static readonly TimeSpan fotogramma = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);
        public TimeSpan Orologio = TimeSpan.FromSeconds(1);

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
            Orologio += fotogramma;
            Update(new GameTime(Orologio, fotogramma));
        }

        /// <summary>Points at (x, y) of the window and presses the left button.</summary>
        public void Clic(int x, int y)
        {
            Xdotool($"mousemove {Window.ClientBounds.X + x} {Window.ClientBounds.Y + y} mousedown 1");
            Passo();
            Passo();
            Xdotool("mouseup 1");
        }

        /// <summary>From the main menu to the Playing screen through the Play button.</summary>
        public void Gioca()
        {
            Clic(600, 430);
            Assert.Equal("Playing", Stato);
        }

        static void Xdotool(string comandi) => Process.Start("xdotool", comandi).WaitForExit();

        public void Disegna() => Draw(new GameTime(Orologio, TimeSpan.Zero));

        /// <summary>The back buffer's colour at (x, y), within a few steps of each channel.</summary>
        public void Colore(Color atteso, int x, int y)
        {
            var dati = new Color[1];
            GraphicsDevice.GetBackBufferData(new Rectangle(x, y, 1, 1), dati, 0, 1);
            Assert.True(Math.Abs(dati[0].R - atteso.R) + Math.Abs(dati[0].G - atteso.G) + Math.Abs(dati[0].B - atteso.B) < 24,
                $"at ({x}, {y}): expected {atteso}, found {dati[0]}");
        }

        public T Campo<T>(string nome) => (T)typeof(Game1).GetField(nome, Interni).GetValue(this);

        public oggetto Oggetto(string nome) => Campo<oggetto>(nome);

        public string Stato => Campo<object>("CurrentGameState").ToString();
    }
}
