/*
 * Builds one receptor's colour reading. Each GetInput gathers the pellets that still hold energy
 * and every organism except its own. It keeps the nearest of these that lies inside its arc and
 * within Params.viewDistance, and stores that object's ColorLight as seen. Draw then paints a
 * short line along the receptor's direction in the colour last read, so the line stays black until
 * GetInput has run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace NeuralNetEvolution
{
    /// <summary>
    /// One slice of an eye's field of view; it reports the colour of the nearest object in its arc.
    /// </summary>
    public class Photoreceptor
    {
        private Eye eye;
        private double offset;
        private double width;
        /// <summary>
        /// Last colour read, as three values on a 0 to 1 scale. Draw multiplies them by 255, so a
        /// value outside that range would make Color.FromArgb throw.
        /// </summary>
        private List<double> seen;

        public double Dir
        {
            // Absolute direction it looks along: the eye's direction plus this receptor's offset.
            get { return eye.Dir + offset; }
        }

        public Photoreceptor(Eye eye, double offset, double width)
        {
            this.eye = eye;
            this.offset = offset;
            this.width = width;
            seen = new List<double> { 0, 0, 0 };
        }

        public List<double> GetInput()
        {
            // Pellets with energy and the other organisms can be seen
            List<SolidObject> objects = new List<SolidObject>();
            foreach (Pellet p in Controller.pellets)
            {
                if (p.Energy > 0)
                {
                    objects.Add(p);
                }
            }
            foreach (Organism org in Controller.population)
            {
                if (org != eye.Organism)
                {
                    objects.Add(org);
                }
            }

            Vector eyePos = eye.Pos;
            double look = this.Dir;
            SolidObject nearest = null;
            // Starting the search at viewDistance drops anything farther away. Because the test
            // below uses <=, an object exactly at that distance still counts, and on equal
            // distances the later one in the list wins, with organisms listed after pellets.
            double nearestDistance = Params.viewDistance;
            foreach (SolidObject obj in objects)
            {
                Vector v = obj.Pos - eyePos;
                double distance = v.Length;
                if (distance <= nearestDistance && Controller.BetweenAngle(Math.Atan2(v.Y, v.X), look - width / 2, look + width / 2))
                {
                    nearest = obj;
                    nearestDistance = distance;
                }
            }

            if (nearest == null)
            {
                seen = new List<double> { 0, 0, 0 };
            }
            else
            {
                seen = nearest.ColorLight;
            }
            return seen;
        }

        public void Draw(Graphics g)
        {
            float length = (float)Params.organismSize;
            Vector pos = eye.Pos;
            using (Pen p = new Pen(Color.FromArgb((int)(seen[0] * 255), (int)(seen[1] * 255), (int)(seen[2] * 255))))
            {
                g.DrawLine(p, (float)pos.X, (float)pos.Y, (float)pos.X + length * (float)Math.Cos(this.Dir), (float)pos.Y + length * (float)Math.Sin(this.Dir));
            }
        }
    }
}
