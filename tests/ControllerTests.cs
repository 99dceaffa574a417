/*
 * Runs the real simulation threads into a bitmap, and checks the angle helpers that vision relies
 * on.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using Xunit;

namespace NeuralNetEvolution.Tests
{
    public class ControllerTests
    {
        [Fact]
        public void SimulationRunsIntoTheNextGenerationAndDraws()
        {
            Bitmap canvas = new Bitmap(Controller.CANVAS_WIDTH, Controller.CANVAS_HEIGHT);
            Controller controller = new Controller();
            controller.StartGraphics(Graphics.FromImage(canvas));
            controller.StartSimulation();
            // The speed limit is lifted after the start so the generation ends as fast as the
            // threads can tick; the 60 second bound ends the wait if it never does.
            Controller.limitSimulationSpeed = false;

            Stopwatch watch = Stopwatch.StartNew();
            while (Controller.generations < 1 && watch.Elapsed < TimeSpan.FromSeconds(60))
            {
                Thread.Sleep(10);
            }
            controller.running = false;
            // Gives both threads time to notice that running is false before the shared lists are
            // read.
            Thread.Sleep(500);

            Assert.True(Controller.generations >= 1);
            Assert.Equal(Params.popSize, Controller.genomes.Count);
            bool drawn = false;
            for (int x = 0; x < Controller.CANVAS_WIDTH && !drawn; x += 2)
            {
                for (int y = 0; y < Controller.CANVAS_HEIGHT && !drawn; y += 2)
                {
                    drawn = canvas.GetPixel(x, y).ToArgb() != Color.Black.ToArgb();
                }
            }
            Assert.True(drawn);
        }

        [Fact]
        public void AnglesWrapAtThePiSeam()
        {
            // Wrapping sends pi + 0.1 to -pi + 0.1, -pi to pi, and -4pi + 0.1 back to 0.1.
            Assert.Equal(-Math.PI + 0.1, Controller.AnglePI(Math.PI + 0.1), 12);
            Assert.Equal(Math.PI, Controller.AnglePI(-Math.PI), 12);
            Assert.Equal(0.1, Controller.AnglePI(-4 * Math.PI + 0.1), 12);

            // An arc across the seam holds angles on both sides of it, and not the opposite side.
            Assert.True(Controller.BetweenAngle(Math.PI - 0.05, Math.PI - 0.1, -Math.PI + 0.1));
            Assert.True(Controller.BetweenAngle(-Math.PI + 0.05, Math.PI - 0.1, -Math.PI + 0.1));
            Assert.False(Controller.BetweenAngle(0, Math.PI - 0.1, -Math.PI + 0.1));
            // The arc's upper end counts as inside, so 0.3 is held and 0.4 is not.
            Assert.True(Controller.BetweenAngle(0.3, -0.2, 0.3));
            Assert.False(Controller.BetweenAngle(0.4, -0.2, 0.3));
        }
    }
}
