/*
 * Renders the simulation on its own thread. Each frame is drawn into an offscreen bitmap the size
 * of the canvas and then copied to the target Graphics in one DrawImage call. The brain, or the
 * pellets and organisms, are drawn inside lock(control), the same lock Controller.Tick holds while
 * it changes the shared lists. Frames drawn per second are published as Controller.fps.
 */
using System;
using System.Drawing;
using System.Threading;

namespace NeuralNetEvolution
{
    public class GEngine
    {
        Graphics drawHandle;
        Thread renderThread;
        Controller control;

        public GEngine(Graphics g, Controller c)
        {
            control = c;
            drawHandle = g;
        }

        /// <summary>
        /// Starts the render thread at once; Render waits until the controller has built its lists.
        /// </summary>
        public void Init()
        {
            renderThread = new Thread(Render);
            renderThread.Start();
        }

        public void Stop()
        {
            renderThread.Abort();
        }

        private void Render()
        {
            Console.WriteLine("GEngine Started");

            int framesThisSecond = 0;
            long renderStartTime = Environment.TickCount;

            Bitmap bmp = new Bitmap(Controller.CANVAS_WIDTH, Controller.CANVAS_HEIGHT);
            Graphics gfx = Graphics.FromImage(bmp);
            // Spins until Run has finished Init, because the lists read below are null before
            // then.
            while (!control.initialized)
            {
            }
            while (control.running)
            {

                // The bitmap is cleared every frame, so with drawGraphics off only the stats
                // remain.
                gfx.FillRectangle(Brushes.Black, 0, 0, Controller.CANVAS_WIDTH, Controller.CANVAS_HEIGHT);
                if (Controller.drawGraphics)
                {
                    lock (control)
                    {
                        if (Params.drawBrain)
                        {
                            // Shows only the network of the first living organism; Tick refills an
                            // emptied population before it releases the lock.
                            Controller.population[0].Brain.Draw(gfx, 24);
                        }
                        else
                        {
                            // Pellets are drawn first, so organisms appear over them.
                            foreach (Pellet p in Controller.pellets)
                            {
                                p.Draw(gfx);
                            }
                            foreach (Organism org in Controller.population)
                            {
                                org.Draw(gfx);
                            }

                        }

                    }
                }
                if (Params.drawStats)
                {
                    using (Font font = new Font("Verdana", 8))
                    using (SolidBrush whiteBrush = new SolidBrush(Color.White))
                    {
                        string display = "FPS: " + Controller.fps + "\nTPS: " + Controller.tps + "\nAlive: " + Controller.population.Count + "/" + Params.popSize + "\nGeneration: " + Controller.generations + "\nTicks: " + Controller.ticks;
                        gfx.DrawString(display, font, whiteBrush, 0, 0);
                    }
                }


                // The finished frame reaches the screen in a single call, which avoids showing a
                // half-drawn frame.
                drawHandle.DrawImage(bmp, 0, 0);
                framesThisSecond++;
                if (Environment.TickCount >= renderStartTime + 1000)
                {
                    if (Params.consolePrintFPS)
                    {
                        Console.WriteLine("GEngine: " + framesThisSecond + " fps");
                    }
                    Controller.fps = framesThisSecond;
                    framesThisSecond = 0;
                    renderStartTime = Environment.TickCount;
                }
            }
            // Reached once running turns false; shutdown goes through the controller.
            control.Stop();
        }
    }
}
