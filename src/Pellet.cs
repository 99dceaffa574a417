using System.Drawing;

namespace NeuralNetEvolution
{
    /// <summary>
    /// Food in the world. An eaten pellet keeps its place in Controller.pellets with Energy 0 until
    /// the next generation refills it.
    /// </summary>
    public class Pellet : SolidObject
    {
        public double Energy;

        public Pellet(Vector pos, double energy)
        {
            this.Pos = pos;
            this.Energy = energy;
            // Green, unlike the organisms
            r = 0;
            g = 255;
            b = 0;
        }

        public void Draw(Graphics gfx)
        {
            if (Energy > 0)
            {
                float size = (float)Params.pelletSize;
                using (SolidBrush brush = new SolidBrush(Color.FromArgb(r, g, b)))
                {
                    gfx.FillEllipse(brush, (float)Pos.X - size / 2, (float)Pos.Y - size / 2, size, size);
                }
            }
        }
    }
}
