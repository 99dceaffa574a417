/*
 * Runs the simulation on its own thread. Init builds matching lists of genomes, organisms and
 * pellets, and Run then calls Tick in a loop until running turns false. Each Tick lets every
 * organism sense and then act, and drops those that report death. Once none remain, it sums up
 * fitness, GeneticAlgorithm breeds the next genomes, and a new population and refreshed pellets
 * take the old ones' place. The lists, counters and Random are static and are read by the render
 * thread, and Tick holds lock(this), the same object GEngine locks before drawing, over all its
 * changes.
 */
using System.Collections.Generic;
using System.Drawing;
using System;
using System.Threading;

namespace NeuralNetEvolution
{
    public class Controller
    {
        public bool running;
        public bool initialized;
        GEngine gEngine;
        Thread simulationThread;

        /// <summary>
        /// ticksThisSecond and ticksStartTime count ticks within windows of about one second,
        /// measured in milliseconds by Environment.TickCount.
        /// </summary>
        long started;
        int ticksThisSecond;
        long ticksStartTime;

        /// <summary>
        /// Best and worst genome fitness over all generations; a lowest of -1 means nothing has
        /// been recorded yet, so the first genome seen replaces it.
        /// </summary>
        long highestFitness;
        long lowestFitness;

        /// <summary>
        /// These statics are shared with GEngine, which prints them as the on-screen stats.
        /// </summary>
        public static long generations;

        public static bool limitSimulationSpeed;
        public static bool drawGraphics;

        public static int tps;
        public static int fps;

        public static long ticks;

        /// <summary>
        /// The render thread starts at once but waits for initialized, so this may be called before
        /// or after StartSimulation.
        /// </summary>
        public void StartGraphics(Graphics g)
        {
            running = true;
            gEngine = new GEngine(g, this);
            gEngine.Init();
        }

        public void StartSimulation()
        {
            limitSimulationSpeed = true;
            drawGraphics = true;

            highestFitness = 0;
            lowestFitness = -1;
            generations = 0;

            running = true;
            Console.WriteLine("Simulation Started");

            // The thread runs Run, which calls Init itself, so the lists are built off the
            // caller's thread.
            simulationThread = new Thread(Run);

            ticksThisSecond = 0;
            tps = 0;
            ticksStartTime = System.Environment.TickCount;

            started = ticksStartTime;

            simulationThread.Start();

        }

        private void Run()
        {
            Init();
            initialized = true;

            Console.WriteLine();
            Console.WriteLine("Controller: Generation " + generations + " started!");

            // When running turns false the loop ends and Stop shuts both threads down.
            while (running)
            {

                Tick();

                ticksThisSecond++;
                // Once 1000 ms have passed since the window began, the count becomes tps and a new
                // window starts; 30 ticks counted by then gives tps = 30.
                if (System.Environment.TickCount >= ticksStartTime + 1000)
                {
                    if (Params.consolePrintTPS)
                    {
                        Console.WriteLine("Controller: " + ticksThisSecond + " tps");
                    }
                    tps = ticksThisSecond;
                    ticksThisSecond = 0;
                    ticksStartTime = Environment.TickCount;
                }
            }
            Stop();
        }

        /// <summary>
        /// Shared with the render thread; Tick changes them only inside lock(this).
        /// </summary>
        public static List<Organism> population;
        public static List<Pellet> pellets;
        public static List<Genome> genomes;

        private void Init()
        {
            genomes = new List<Genome>();
            population = new List<Organism>();
            pellets = new List<Pellet>();

            lock (this)
            {
                // Genome i and organism i are created together, so at start genomes[i] is the
                // genome of population[i].
                for (int i = 0; i < Params.popSize; i++)
                {
                    genomes.Add(new Genome());
                    Vector randomPos = new Vector(random.NextDouble() * Controller.CANVAS_WIDTH, random.NextDouble() * Controller.CANVAS_HEIGHT);
                    population.Add(new Organism(randomPos, genomes[i]));
                }

                for (int i = 0; i < Params.maxPellets; i++)
                {
                    Vector randomPos = new Vector(random.NextDouble() * Controller.CANVAS_WIDTH, random.NextDouble() * Controller.CANVAS_HEIGHT);
                    pellets.Add(new Pellet(randomPos, Params.pelletEnergy));
                }
            }
        }

        /// <summary>
        /// One shared Random; Genome, Chromosome and GeneticAlgorithm copy this reference into
        /// their own static fields.
        /// </summary>
        public static Random random = new Random();

        private void Tick()
        {
            lock (this)
            {
                ticks++;
                // Dead organisms are collected here and removed after the loop, because removing
                // from a list while a foreach runs over it throws.
                List<Organism> toBeRemoved = new List<Organism>();
                // Sense
                foreach (Organism org in population)
                {
                    // Every organism senses before any acts, so all of them see the world as it
                    // was at the start of the tick.
                    org.Sense();
                }
                // Act
                foreach (Organism org in population)
                {
                    bool dead = org.Act();
                    if (dead)
                    {
                        toBeRemoved.Add(org);
                    }
                }
                // Remove
                foreach (Organism org in toBeRemoved)
                {
                    population.Remove(org);
                }


                // New generation
                if (population.Count == 0)
                {
                    Console.WriteLine();
                    Console.WriteLine("Controller: Generation " + generations + " finished!");
                    Console.WriteLine("Controller: TPS: " + tps);
                    Console.WriteLine("GEngine:    FPS: " + fps);
                    generations++;
                    // Extremes for this generation, with -1 again meaning unset. For fitnesses 5,
                    // 2, 9 the lowest goes 5 (replacing unset), then 2, and the highest goes 5,
                    // then 9.
                    long highestFitnessThisPopulation = 0;
                    long lowestFitnessThisPopulation = -1;
                    foreach (Genome genome in genomes)
                    {
                        if (genome.fitness > highestFitnessThisPopulation)
                        {
                            highestFitnessThisPopulation = genome.fitness;
                        }
                        if (genome.fitness > highestFitness)
                        {
                            highestFitness = genome.fitness;
                        }

                        if (genome.fitness < lowestFitnessThisPopulation || lowestFitnessThisPopulation == -1)
                        {
                            lowestFitnessThisPopulation = genome.fitness;
                        }
                        if (genome.fitness < lowestFitness || lowestFitness == -1)
                        {
                            lowestFitness = genome.fitness;
                        }
                    }

                    Console.WriteLine("Controller: Highest Fitness:                 " + highestFitness);
                    Console.WriteLine("Controller: Highest Fitness this population: " + highestFitnessThisPopulation);
                    Console.WriteLine("Controller: Lowest Fitness:                  " + lowestFitness);
                    Console.WriteLine("Controller: Lowest Fitness this population:  " + lowestFitnessThisPopulation);

                    // The old genome list is replaced, and each new genome gets an organism at a
                    // random position.
                    genomes = GeneticAlgorithm.CreateNewGenomes(genomes);
                    foreach (Genome g in genomes)
                    {
                        Vector randomPos = new Vector(random.NextDouble() * Controller.CANVAS_WIDTH, random.NextDouble() * Controller.CANVAS_HEIGHT);
                        population.Add(new Organism(randomPos, g));
                    }

                    // Pellets are reused in place: the first maxPellets entries get a new random
                    // position and full energy.
                    for (int i = 0; i < Params.maxPellets; i++)
                    {
                        Vector randomPos = new Vector(random.NextDouble() * Controller.CANVAS_WIDTH, random.NextDouble() * Controller.CANVAS_HEIGHT);
                        pellets[i].Pos = randomPos;
                        pellets[i].Energy = Params.pelletEnergy;
                    }

                    Console.WriteLine();
                    Console.WriteLine("Controller: Generation " + generations + " started!");
                    // ticks restarts, so the display counts ticks within the new generation.
                    ticks = 0;
                }
            }

            // Sleeps outside the lock so the render thread can draw between ticks; 333333 TimeSpan
            // ticks of 100 ns each come to about 33 ms.
            if (limitSimulationSpeed)
            {
                Thread.Sleep(new TimeSpan(333333));
            }
        }

        /// <summary>
        /// Aborts the render thread first, then the simulation thread.
        /// </summary>
        public void Stop()
        {
            gEngine.Stop();
            simulationThread.Abort();
        }
        public const int CANVAS_HEIGHT = 900;
        public const int CANVAS_WIDTH = 1600;
        const double PI = Math.PI;
        const double PI2 = Math.PI * 2;

        /// <summary>
        /// True when angle n lies on the shorter arc between a and b, in either order. x and y are
        /// the offsets of a and b from n in (-PI, PI]. Opposite signs with a combined size of at
        /// most PI put n between them, and a zero offset means n equals an endpoint. For n = 0, a =
        /// -0.5, b = 0.5 the sum is 1.0, so the result is true; for n = PI, x ≈ 2.64 and y ≈ -2.64,
        /// so it is false.
        /// </summary>
        public static bool BetweenAngle(double n, double a, double b)
        {
            double x = AnglePI(a - n);
            double y = AnglePI(b - n);
            if ((Math.Sign(x) != Math.Sign(y) && Math.Abs(x) + Math.Abs(y) <= PI) || x == 0 || y == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Maps any angle into (-PI, PI]. C# % keeps the dividend's sign, so v lies in (-2PI, 2PI)
        /// and one shift of 2PI is enough: 4 becomes about -2.28, and -PI becomes PI.
        /// </summary>
        public static double AnglePI(double a)
        {
            double v = a % PI2;
            if (v > PI)
            {
                return v - (PI2);
            }
            else if (v <= -PI)
            {
                return v + (PI2);
            }
            else
            {
                // value is btwn -PI and PI
                return v;
            }
        }

    }
}
