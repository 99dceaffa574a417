/*
 * Holds one chromosome per hidden and output neuron, plus a fitness score. It breeds two children
 * from two parents by two-point crossover, and every inherited chromosome is copied through the
 * mutating Chromosome constructor.
 */
using System;
using System.Collections.Generic;

namespace NeuralNetEvolution
{
    public class Genome
    {
        /// <summary>
        /// Chromosome k describes neuron Params.inputs + k, and NeuralNet reads them in that order.
        /// </summary>
        List<Chromosome> chromosomes;
        public long fitness;

        static Random random = Controller.random;

        // Generate an initial genome
        public Genome()
        {
            // New list of chromosomes
            chromosomes = new List<Chromosome>();

            // Generate correct number of chromosomes
            // Based on number of hidden and query neurons
            for (int i = 0; i < Params.hidden + Params.outputs; i++)
            {
                chromosomes.Add(new Chromosome(i));
            }
            fitness = 0;
        }

        /// <summary>
        /// Keeps the given list itself, and fitness keeps its default of 0.
        /// </summary>
        public Genome(List<Chromosome> chromosomes)
        {
            this.chromosomes = chromosomes;
        }

        public List<Genome> CrossOver(Genome other)
        {
            return Genome.CrossOver(this, other);
        }

        public static List<Genome> CrossOver(Genome mum, Genome dad)
        {
            List<Genome> offspring = new List<Genome>();

            int chromosomeLength = Params.hidden + Params.outputs;

            // Both cut points fall in 0 to chromosomeLength - 2, and equal points are moved one
            // apart so at least one chromosome is swapped. With 10 chromosomes, 3 and 3 become 3
            // and 4, while 8 and 8 become 7 and 8.
            int i1 = random.Next(chromosomeLength - 1);
            int i2 = random.Next(chromosomeLength - 1);

            if (i1 > i2)
            {
                int temp = i1;
                i1 = i2;
                i2 = temp;
            }else if(i1 == i2)
            {
                if(i1 < chromosomeLength - 2)
                {
                   i2++;
                }
                else
                {
                    i1--;
                }
            }
            List<Chromosome> chromosomes1 = new List<Chromosome>();
            List<Chromosome> chromosomes2 = new List<Chromosome>();

            // Positions after i1 up to i2 come from the other parent. For i1 = 2 and i2 = 5, the
            // first child takes chromosomes 3 to 5 from dad and the rest from mum, and the second
            // child the reverse.
            for (int c = 0; c < chromosomeLength; c++)
            {
                if (c <= i1 || c > i2)
                {
                    chromosomes1.Add(new Chromosome(c, mum.GetChromosome(c), true));
                    chromosomes2.Add(new Chromosome(c, dad.GetChromosome(c), true));
                }
                else
                {
                    chromosomes1.Add(new Chromosome(c, dad.GetChromosome(c), true));
                    chromosomes2.Add(new Chromosome(c, mum.GetChromosome(c), true));
                }
            }
            offspring.Add(new Genome(chromosomes1));
            offspring.Add(new Genome(chromosomes2));
            return offspring;
        }

        public List<Chromosome> GetAllChromosomes()
        {
            return chromosomes;
        }

        public Chromosome GetChromosome(int index)
        {
            return chromosomes[index];
        }
    }
}
