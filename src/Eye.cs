/*
 * Models an eye fixed on an organism at an angle to its heading, so the eye turns with the body.
 * The constructor splits the field of view into equal photoreceptors. GetInputs joins their
 * readings in receptor order into one list for the network.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace NeuralNetEvolution
{
    public class Eye
    {
        private Organism org;
        /// <summary>
        /// Offset from the organism's heading; Dir adds the organism's current direction.
        /// </summary>
        private double dir;
        private List<Photoreceptor> receptors;
        private double fov;
        

        public Organism Organism
        {
            get { return org; }
        }

        public double Dir
        {
            get { return org.Dir + dir; }
        }
        static double radius = Params.organismSize / 2;

        public Vector Pos
        {
            // A point on the organism's edge, half of organismSize from its centre along the eye's
            // direction.
            get { return org.Pos + new Vector(radius * Math.Cos(this.Dir), radius * Math.Sin(this.Dir)); }
        }
        static double PI2 = Math.PI * 2;

        public double Fov
        {
            get { return fov; }
        }



        // Constructer for an eye on an organism
        public Eye(Organism organism, double direction, int receptors, double fov)
        {
            this.org = organism;
            this.dir = direction;
            this.fov = fov;

            // Calculate the width of each photoreceptor
            double width = fov / receptors;
            // Calculate the offset to give even fov measurements
            double offset = ((-fov / 2 + width / 2) % PI2);

            // Receptor angles step by width from offset. For fov 1.0 and 4 receptors, width is
            // 0.25 and offset is -0.375, so the receptors sit at -0.375, -0.125, 0.125 and 0.375,
            // symmetric around the eye's direction.
            this.receptors = new List<Photoreceptor>();
            for (int i = 0; i < receptors; i++)
            {
                // Create each photoreceptor
                this.receptors.Add(new Photoreceptor(this, offset + i * width, width));
            }
        }

        public List<double> GetInputs()
        {
            List<double> result = new List<double>();
            foreach (Photoreceptor r in receptors)
            {
                result.AddRange(r.GetInput());
            }
            return result;
        }

        public void Draw(Graphics g)
        {
            foreach (Photoreceptor r in receptors)
            {
                float size = (float)Params.organismSize * 0.8f;
                r.Draw(g);
                // Two white lines mark the edges of the field of view, each 0.4 of organismSize
                // long.
                g.DrawLine(Pens.White, (float)this.Organism.Pos.X, (float)this.Organism.Pos.Y, (float)this.Organism.Pos.X + size / 2 * (float)Math.Cos(this.Dir - this.fov / 2), (float)this.Organism.Pos.Y + size / 2 * (float)Math.Sin(this.Dir - this.fov / 2));
                g.DrawLine(Pens.White, (float)this.Organism.Pos.X, (float)this.Organism.Pos.Y, (float)this.Organism.Pos.X + size / 2 * (float)Math.Cos(this.Dir + this.fov / 2), (float)this.Organism.Pos.Y + size / 2 * (float)Math.Sin(this.Dir + this.fov / 2));
            }
        }
    }
}
