/*
 * Checks the state right after the first frame: main menu, looping music, and the drawn Play
 * button.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace Gioco.Tests
{
    public class AvvioTest
    {
        [Fact]
        public void IlPrimoFotogrammaMostraIlMenuConLaMusica()
        {
            using var gioco = new GiocoDiProva();
            Assert.Equal("MainMenu", gioco.Stato);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            Assert.True(MediaPlayer.IsRepeating);
            gioco.Disegna();
            gioco.Colore(new Color(0x2e, 0x7d, 0x32), 100, 100);  // Menu
            var bottone = new Color(0xff, 0xeb, 0x3b);  // at (450, 400), 337x60
            gioco.Colore(bottone, 450, 400);
            // The button's last pixel (450 + 337 − 1, 400 + 60 − 1); one further on is menu green.
            gioco.Colore(bottone, 786, 459);
            gioco.Colore(new Color(0x2e, 0x7d, 0x32), 787, 460);
        }
    }
}
