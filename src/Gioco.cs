/*
 * Runs a side-scrolling game on XNA/MonoGame: a menu with a pulsing Play button, then a playfield
 * where the player moves and jumps, fires one projectile to the right, and faces obstacles that
 * scroll in from the right and wrap back. Every playfield entity is an oggetto held in a Game1
 * field. Update mutates those fields in place each frame, and Draw reads them to choose what to
 * render. The vivo flag of each object gates its movement and drawing, and the shared morto object
 * is a timed marker for the latest death.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace Gioco_cubo
{
    /// <summary>
    /// Mutable sprite record. origine is set to half the texture size, so posizione acts as the
    /// sprite's center. collisione also reuses origine.X as a radius.
    /// </summary>
    public class oggetto
    {
        public Texture2D texture = null;

        public Vector2 posizione = Vector2.Zero;

        public float direzione = 0;
        
        public float velocità = 0;

        public Vector2 origine = Vector2.Zero;

        public Color colore = Color.White;

        public bool vivo = false;

        public int vite= 2;
    }
    static class Program
    {
        static void Main(string[] args)
        {
            // The using block disposes the game once Run returns, which happens when the window
            // closes or Exit is called.
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }
    }
    /// <summary>
    /// This is the main type for your game.
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        Random random = new Random();
        /// <summary>
        /// Menu button; its isClicked flag is what moves CurrentGameState from MainMenu to Playing.
        /// </summary>
        cButton pulsPlay;
        oggetto personaggio = new oggetto();
        oggetto sfondo = new oggetto();
        oggetto nemico = new oggetto();
        oggetto proiettile = new oggetto();
        oggetto morto = new oggetto();
        oggetto blocco = new oggetto();
        oggetto fine = new oggetto();
        oggetto freccia1 = new oggetto();
        oggetto freccia2 = new oggetto();
        SpriteFont font;
        enum GameState
        {
            MainMenu,
            Options,
            Playing
        }

        GameState CurrentGameState = GameState.MainMenu;

        int screenWidth = 1350;
        int screenHeight = 900;
        /// <summary>
        /// The current and previous keyboard states form a pair, so a key press can be detected on
        /// the frame it goes down rather than while it is held.
        /// </summary>
        KeyboardState tastiera = new KeyboardState();
        KeyboardState tastieraPrecedente = new KeyboardState();
        /// <summary>
        /// Absolute total game time in milliseconds after which morto is hidden again.
        /// </summary>
        double tempo;
        /// <summary>
        /// True while tempo is armed for the current morto display, so the deadline is not pushed
        /// forward on every frame.
        /// </summary>
        bool volta = false;
        int punteggio = 0;
        Song musica;
        public Game1()
            : base()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

        }

        protected override void Initialize()
        {
            // Set before base.Initialize, which goes on to call LoadContent.
            graphics.PreferredBackBufferWidth = screenWidth;
            graphics.PreferredBackBufferHeight = screenHeight;
            graphics.IsFullScreen = false;
            graphics.ApplyChanges();
            base.Initialize();
        }
        protected override void LoadContent()
        {
             // The song loops through the whole session, menu included.
             musica = Content.Load<Song>("musica");
             MediaPlayer.Play(musica);
             MediaPlayer.IsRepeating = true;
             spriteBatch = new SpriteBatch(GraphicsDevice);
             graphics.PreferredBackBufferWidth = screenWidth;
             graphics.PreferredBackBufferHeight = screenHeight;
             graphics.ApplyChanges();
             IsMouseVisible = true;
             // The button size is taken from the viewport as it stands here, after ApplyChanges
             // has run.
             pulsPlay=new cButton(Content.Load<Texture2D>("Bottone"),graphics.GraphicsDevice);
             pulsPlay.setPosition(new Vector2(450, 400));
             font = Content.Load<SpriteFont>("SpriteFont1");
             sfondo.texture = Content.Load<Texture2D>("sfondo");
             sfondo.posizione = new Vector2(0, 0);
             fine.texture = Content.Load<Texture2D>("schermata fine");
             fine.posizione = new Vector2(0, 0);
             personaggio.texture = Content.Load<Texture2D>("personaggio");
             
             // Y 810 is the ground level that the jump logic in Update returns the player to.
             personaggio.posizione = new Vector2(100, 810);
             personaggio.origine = new Vector2(personaggio.texture.Width / 2, personaggio.texture.Height / 2);
             personaggio.colore = Color.Honeydew;
             personaggio.vivo = true;
             proiettile.texture = Content.Load<Texture2D>("proiettile");
             proiettile.origine = new Vector2(proiettile.texture.Width / 2, proiettile.texture.Height / 2);
             nemico.texture = Content.Load<Texture2D>("nemico");
             nemico.origine = new Vector2(nemico.texture.Width / 2, nemico.texture.Height / 2);
             // Spawns off screen at X 1401. The first Update moves it left and inschermo2 clamps
             // it to 1250, so it appears at the right edge.
             nemico.posizione = new Vector2(1401, 810);
             nemico.vivo = true;
             freccia1.texture = Content.Load<Texture2D>("frecciauno");
             freccia1.origine = new Vector2(freccia1.texture.Width / 2, freccia1.texture.Height / 2);
             freccia1.posizione = new Vector2(1401, 500);
             freccia1.vivo = true;
             freccia2.texture = Content.Load<Texture2D>("frecciadue");
             freccia2.origine = new Vector2(freccia2.texture.Width / 2, freccia2.texture.Height / 2);
             freccia2.posizione = new Vector2(1401,300);
             freccia2.vivo = true;
             morto.texture = Content.Load<Texture2D>("morto");
             morto.origine = new Vector2(morto.texture.Width / 2, morto.texture.Height / 2);
             blocco.texture= Content.Load<Texture2D>("blocco");
             blocco.origine = new Vector2(blocco.texture.Width / 2, blocco.texture.Height / 2);
             blocco.posizione = new Vector2(1401, 810);
             blocco.vivo = true;
 }

        protected override void UnloadContent()
        {

        }
        public void disegnatore(oggetto forma)
        {
            // The destination rectangle uses the texture's own size at posizione, and origine
            // shifts it so posizione is the center. Layer depth 1 has no effect under the default
            // deferred Begin, so draw order is call order.
            spriteBatch.Draw(forma.texture, new Rectangle((int)forma.posizione.X, (int)forma.posizione.Y, forma.texture.Width, forma.texture.Height), null, forma.colore, forma.direzione, forma.origine, SpriteEffects.None, 1);
        }
        /// <summary>
        /// Clamps X into 0..1250 and raises a negative Y to 0, returning true if any correction was
        /// made. Each while body runs at most once, because its assignment ends the condition.
        /// </summary>
        public bool inschermo(oggetto forma)
        {
            bool uscito = false;
            while (forma.posizione.X < 0)
            {
                forma.posizione.X = 0;
                uscito = true;

            }
            while (forma.posizione.X > 1250)
            {
                forma.posizione.X = 1250;
                uscito = true;

            }
            while (forma.posizione.Y < 0)
            {
                forma.posizione.Y = 0;
                uscito = true;

            }
            while (forma.posizione.Y > graphics.PreferredBackBufferHeight)
            {
                forma.posizione.Y = 0;
                uscito = true;

            }
            return uscito;
        }
        /// <summary>
        /// Horizontal variant: an object past the left edge is moved to X 1250 and so reappears on
        /// the right, and one past 1250 is held there. Example: freccia2 at X 5 moves to -15 and is
        /// put back at 1250. The return value is what ends the projectile's flight.
        /// </summary>
        public bool inschermo2(oggetto forma)
        {
            bool uscito = false;
            while (forma.posizione.X < 0)
            {
                forma.posizione.X =1250;
                uscito = true;

            }
            while (forma.posizione.X > 1250)
            {
                forma.posizione.X = 1250;
                uscito = true;

            }
            return uscito;
        }
        /// <summary>
        /// Both spheres lie at z 0 with radius equal to half the texture width, so this is a 2D
        /// circle test that ignores height. Example: two 64 px wide sprites have radius 32 each and
        /// collide when their centers are at most 64 px apart.
        /// </summary>
        public bool collisione(oggetto forma1,oggetto forma2)
        {
            BoundingSphere sfera1 = new BoundingSphere(new Vector3(forma1.posizione.X, forma1.posizione.Y, 0), forma1.origine.X);
            BoundingSphere sfera2 = new BoundingSphere(new Vector3(forma2.posizione.X, forma2.posizione.Y, 0), forma2.origine.X);
            return sfera1.Intersects(sfera2);

        }
       
        protected override void Update(GameTime gameTime)
        {
            // Escape or the Back button exits from any state.
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.Escape))
                Exit();

            MouseState mouse = Mouse.GetState();
            switch (CurrentGameState)
            {
                case GameState.MainMenu:
                    // isClicked is read before pulsPlay.Update runs, so the switch to Playing
                    // happens on the frame after the click is registered.
                    if (pulsPlay.isClicked == true) CurrentGameState = GameState.Playing;
                    pulsPlay.Update(mouse);
                    break;
                case GameState.Playing:
                    // Read once per frame. tastieraPrecedente is only assigned at the end of this
                    // case, so the Space test fires only on the frame the key goes down.
                    tastiera = Keyboard.GetState();
                    if (personaggio.vivo)
                    {
                        if (tastiera.IsKeyDown(Keys.A))
                        {
                            personaggio.posizione.X -= 10;
                        }
                        if (tastiera.IsKeyDown(Keys.D))
                        {
                            personaggio.posizione.X += 10;
                        }
                        // Jump handling: holding W raises the player 10 px per frame until Y
                        // equals 710, and releasing it lowers the player back to 810. The equality
                        // tests work because Y moves in steps of 10 from 810. For example, 810 to
                        // 710 takes 10 frames.
                        if (tastiera.IsKeyDown(Keys.W))
                        {
                            if (personaggio.posizione.Y == 710)
                            {
                               
                            }
                            else personaggio.posizione.Y -= 10;
                        }
                        else
                        {
                            if (personaggio.posizione.Y == 810)
                            {
                                
                            }
                            else personaggio.posizione.Y += 10;
                        }

                        if (personaggio.vivo)
                        {
                            if (tastiera.IsKeyDown(Keys.Space) && tastieraPrecedente.IsKeyUp(Keys.Space))
                            {
                                if (!proiettile.vivo)
                                {
                                    // Vector2 is a struct, so the projectile gets its own copy of
                                    // the player's position and then moves independently. Only one
                                    // projectile exists, since firing needs !proiettile.vivo.
                                    proiettile.direzione = personaggio.direzione;
                                    proiettile.posizione = personaggio.posizione;
                                    proiettile.velocità = 15;
                                    proiettile.vivo = true;
                                }
                            }
                        }
                    }

                    // Keeps the player within X 0..1250 after the A/D moves.
                    inschermo(personaggio);
                    
                    if (personaggio.vivo)
                    {
                        if (tastiera.IsKeyDown(Keys.Space) && tastieraPrecedente.IsKeyUp(Keys.Space))
                        {
                            if (!proiettile.vivo)
                            {
                                proiettile.direzione = personaggio.direzione;
                                proiettile.posizione = personaggio.posizione;
                                proiettile.velocità = 15;
                                proiettile.vivo = true;
                            }
                        }
                    }
                   
                    // A hit clears blocco.vivo, so the block can register at most one collision.
                    if (blocco.vivo)
                    {
                        if (personaggio.vivo)
                            if (collisione(personaggio, blocco) == true)
                            {
                                blocco.vivo = false;
                                if (personaggio.vite == 1)
                                {
                                    personaggio.vite--;
                                    personaggio.colore=Color.White;
                                }
                                else
                                {
                                    personaggio.vivo = false;
                                    // Copies where the player died for the death marker. Setting
                                    // morto.vivo starts the timer below.
                                    morto.posizione = personaggio.posizione;
                                    morto.vivo = true;
                                }
                            }
                    }
                    // Arms a 2000 ms display for morto only once, because volta blocks re-arming.
                    // When the deadline passes, morto is hidden and volta is reset.
                    if (morto.vivo && volta == false)
                    {
                        tempo = gameTime.TotalGameTime.TotalMilliseconds + 2000;
                        volta = true;
                    }
                    if (morto.vivo && gameTime.TotalGameTime.TotalMilliseconds >= tempo)
                    {
                        morto.vivo = false;
                        volta = false;
                    }
                    // The block wraps through inschermo2 and then scrolls 5 px per frame. From
                    // 1401 it becomes 1250 and then 1245 on the first frame.
                    inschermo2(blocco);
                    blocco.posizione.X -= 5;
                    if (nemico.vivo)
                    {
                        nemico.posizione.X -= 10;
                        inschermo2(nemico);
                    }
                    else
                    {

                        // While dead, the enemy is parked at X 1300, so after it revives it
                        // re-enters from the right.
                        nemico.posizione.X = 1300;

                    }
                    if (proiettile.vivo)
                    {
                        if (proiettile.velocità < 16)
                        {
                            // The projectile moves right 10 px per frame, and velocità 15 only has
                            // to pass the guard above. Once inschermo2 reports it passed 1250, it
                            // is cleared and can be fired again.
                            proiettile.posizione.X += 10;
                            proiettile.vivo = !inschermo2(proiettile);
                            if (nemico.vivo && collisione(nemico, proiettile) == true)
                            {
                                proiettile.vivo = false;
                                if (nemico.vite == 1)
                                {
                                    nemico.vite--;
                                }
                                else
                                {
                                    nemico.vivo = false;
                                    morto.posizione = nemico.posizione;
                                    morto.vivo = true;
                                    punteggio += 50;
                                }
                            }
                        }
                    }
                    // The 2000 ms block earlier in the frame arms first when morto is already set.
                    // This 500 ms deadline therefore applies when morto was set after that block
                    // ran, as the enemy kill above does.
                    if (morto.vivo && volta == false)
                    {
                        tempo = gameTime.TotalGameTime.TotalMilliseconds + 500;
                        volta = true;
                    }
                    if (morto.vivo && gameTime.TotalGameTime.TotalMilliseconds >= tempo)
                    {
                        morto.vivo = false;
                        volta = false;
                    }
                    // The enemy comes back as soon as morto is hidden, so its respawn waits for
                    // the death marker's timer.
                    if (morto.vivo == false)
                    {
                        nemico.vivo = true; inschermo2(nemico);
                    }
                    // The arrows scroll at 15 and 20 px per frame and wrap back to the right
                    // through inschermo2.
                    if (freccia1.vivo)
                    {
                        freccia1.posizione.X -= 15;

                        inschermo2(freccia1);
                    }
                    if (freccia2.vivo)
                    {
                        freccia2.posizione.X -= 20;

                        inschermo2(freccia2);
                    }

                    // Saved only while Playing, for the Space test on the next frame.
                    tastieraPrecedente = tastiera;
                    break;
                
               
            }
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.DarkBlue);

            spriteBatch.Begin();
            switch (CurrentGameState)
            {
                case GameState.MainMenu:
                    // ContentManager caches loaded assets, so after the first call this per-frame
                    // Load returns the same texture. It is stretched to the full window.
                    spriteBatch.Draw(Content.Load<Texture2D>("Menu"), new Rectangle(0, 0, screenWidth, screenHeight), (Color.White));
                    pulsPlay.Draw(spriteBatch);
                    break;
               
                case GameState.Playing:
                    // The background is drawn first so every later sprite appears over it.
                    disegnatore(sfondo);
                    spriteBatch.DrawString(font, "Punteggio: " + punteggio, new Vector2(100, 100), Color.Yellow);
                    if (personaggio.vivo)
                    {
                        spriteBatch.DrawString(font, "Punteggio: " + punteggio, new Vector2(100, 100), Color.Yellow);
                     
                        if (proiettile.vivo)
                        {
                            disegnatore(proiettile);
                        }
                        if (freccia1.vivo)
                        {
                            
                            disegnatore(freccia1);
                        }
                        if (freccia2.vivo)
                        {

                            disegnatore(freccia2);
                        }
                        disegnatore(personaggio);
                        if (nemico.vivo)
                        {
                            disegnatore(nemico);
                        }
                        else
                        {
                            // morto.posizione holds where the enemy died, so the marker is drawn
                            // in its place.
                            disegnatore(morto);
                        }
                        for (int cont = 0; cont < 100; cont++)
                        {
                            disegnatore(blocco);
                            cont++;
                        }
                    }
                    else
                    {
                        // After the player dies, morto is shown until its timer expires, then the
                        // end screen appears with the final score.
                        if (morto.vivo)
                        {
                            disegnatore(morto);
                        }
                        else if(morto.vivo==false)
                        {
                            disegnatore(fine);
                            spriteBatch.DrawString(font, "Punteggio: " + punteggio, new Vector2(100, 100), Color.Yellow);
                        }
                    }
                    break;
                    
            }
            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
    /// <summary>
    /// Menu button. Update recomputes its hit rectangle from posizione and dimensione and pulses
    /// its alpha while hovered, and Draw paints into the last rectangle Update computed.
    /// </summary>
    class cButton
    {
        Texture2D texture;
        Vector2 posizione;
        Rectangle rettangolo;
        public Vector2 dimensione;
        bool down;
        public bool isClicked;
        Color colore = new Color(255, 255, 255, 255);
        public cButton(Texture2D newTexture, GraphicsDevice graphics)
        {

            texture = newTexture;
            // With a 1350×900 viewport, integer division gives a 337×60 button.
            dimensione = new Vector2(graphics.Viewport.Width / 4, graphics.Viewport.Height / 15);
        }
        public void Update(MouseState mouse)
        {
            rettangolo = new Rectangle((int)posizione.X, (int)posizione.Y,
                (int)dimensione.X, (int)dimensione.Y);
            // The cursor is a single pixel, so only a pointer on the button hovers it.
            Rectangle mouseRectangle = new Rectangle(mouse.X, mouse.Y, 1, 1);
            if (mouseRectangle.Intersects(rettangolo))
            {
                // While hovered, alpha bounces between 255 and 0 in byte steps of 3. Because 255
                // is a multiple of 3, it lands exactly on both ends and reverses, taking 85 frames
                // each way.
                if (colore.A == 255) down = false;
                if (colore.A == 0) down = true;
                if (down) colore.A += 3;
                else colore.A -= 3;
                if (mouse.LeftButton == ButtonState.Pressed)
                {
                    // Once set, isClicked stays true. It is cleared only in the branch below,
                    // while the cursor is off the button and alpha is under 255.
                    isClicked = true;
                }
            }

            else if (colore.A < 255)
            {
                // Off the button, alpha climbs back by 3 per frame. When it reaches 255, this
                // branch stops running.
                colore.A += 3;
                isClicked = false;
            }
        }
        public void setPosition(Vector2 newPosition)
        {
            // The new position is only used once the next Update rebuilds rettangolo.
            posizione = newPosition;
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            // Before the first Update, rettangolo is still zero-sized, so nothing visible is
            // drawn.
            spriteBatch.Draw(texture, rettangolo, colore);
        }
    }
}
