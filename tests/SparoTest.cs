using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Gioco.Tests
{
    public class SparoTest
    {
        [Fact]
        public void SpazioSparaUnColpoPerPressione()
        {
            using var gioco = new GiocoDiProva();
            gioco.Gioca();
            for (int i = 0; i < 10; i++) gioco.Passo(Keys.W);  // up to Y 710, so the shot flies over the enemy
            var colpo = gioco.Oggetto("proiettile");
            gioco.Passo(Keys.W, Keys.Space);
            Assert.True(colpo.vivo);
            Assert.Equal(new Vector2(110, 710), colpo.posizione);
            gioco.Passo(Keys.W);
            gioco.Passo(Keys.W, Keys.Space);  // a new press while the shot flies
            Assert.Equal(130, colpo.posizione.X);
            int passi = 0;
            for (; colpo.vivo && passi < 200; passi++) gioco.Passo(Keys.W, Keys.Space);
            Assert.Equal(113, passi);  // 10 px a frame until it passes 1250
            Assert.Equal(1250, colpo.posizione.X);
            gioco.Passo(Keys.W, Keys.Space);  // still held
            Assert.False(colpo.vivo);
            gioco.Passo(Keys.W);
            gioco.Passo(Keys.W, Keys.Space);
            Assert.True(colpo.vivo);
        }
    }
}
