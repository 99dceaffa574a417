/*
 * Drives an organism and a photoreceptor by hand against small pellet lists placed in Controller's
 * static lists.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace NeuralNetEvolution.Tests
{
    public class WorldTests
    {
        [Fact]
        public void OrganismEatsTouchedPelletThenStarves()
        {
            Genome genome = new Genome();
            genome.fitness = 99;
            // The constructor resets fitness from 99 to 0, so from then on it counts the ticks
            // lived.
            Organism org = new Organism(new Vector(800, 450), genome);
            // The pellet is one pixel away, well inside the eating reach of (organismSize +
            // pelletSize) / 2 = 11 with the defaults.
            Pellet pellet = new Pellet(new Vector(801, 450), Params.pelletEnergy);
            Controller.population = new List<Organism> { org };
            Controller.pellets = new List<Pellet> { pellet };

            // A brain that has not sensed yet outputs 0, so the first act eats where it stands.
            bool dead = org.Act();
            Assert.Equal(0, pellet.Energy);
            int ticks = 1;
            while (!dead && ticks < 100000)
            {
                org.Sense();
                dead = org.Act();
                ticks++;
            }
            Assert.True(dead);
            Assert.Equal(ticks, genome.fitness);
            // A start energy of 300 plus the pellet's 100, lost at 1 per tick, gives death on tick
            // 400.
            Assert.Equal((int)Math.Ceiling((Params.organismStartEnergy + Params.pelletEnergy) / Params.energyLossPerTick), ticks);
        }

        [Fact]
        public void PhotoreceptorSeesNearestObjectInItsArcAndRange()
        {
            Organism org = new Organism(new Vector(800, 450), new Genome());
            Eye eye = new Eye(org, 0, 1, 0.4);
            Photoreceptor receptor = new Photoreceptor(eye, 0, 0.4);
            Controller.population = new List<Organism> { org };

            Pellet near = PelletAt(eye, receptor.Dir, 50);
            Pellet far = PelletAt(eye, receptor.Dir, 100);
            // The far pellet gets a different colour, so returning it instead of the near pellet
            // would fail the check.
            far.r = 255;
            Pellet eaten = PelletAt(eye, receptor.Dir, 20);
            eaten.Energy = 0;
            Controller.pellets = new List<Pellet> { near, far, eaten };
            Assert.Equal(near.ColorLight, receptor.GetInput());

            // One pellet sits 0.5 off the heading, outside the 0.2 half-width, and the other lies
            // 10 beyond viewDistance, so nothing is seen.
            Controller.pellets = new List<Pellet> { PelletAt(eye, receptor.Dir + 0.5, 50), PelletAt(eye, receptor.Dir, Params.viewDistance + 10) };
            Assert.Equal(new List<double> { 0, 0, 0 }, receptor.GetInput());
        }

        static Pellet PelletAt(Eye eye, double direction, double distance)
        {
            // Places a pellet at the given distance along the given angle from the eye.
            return new Pellet(eye.Pos + new Vector(distance * Math.Cos(direction), distance * Math.Sin(direction)), Params.pelletEnergy);
        }
    }
}
