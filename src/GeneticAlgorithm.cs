using System;
using System.Collections.Generic;
using System.Linq;

namespace NeuralNetEvolution
{
    public static class GeneticAlgorithm
    {
        static Random random = Controller.random;

        public static List<Genome> CreateNewGenomes(List<Genome> genomes)
        {
            List<Genome> newGenomes = new List<Genome>();

            List<Genome> sortedGenomes = new List<Genome>();
            List<Genome> elites = new List<Genome>();
            List<Genome> crossOverParents = new List<Genome>();

            // Sort the list from highest to lowest
            sortedGenomes = genomes.OrderByDescending(g => g.fitness).ToList();

            // With 20 genomes and 4 elites the cut is 8; each of 8 parents yields two children, 16
            // plus 4 elites gives 20, keeping the population size.
            int cutOffPoint = (sortedGenomes.Count / 2) - (Params.eliteSelection / 2);
            // Upper half of organisms for crossover
            crossOverParents.AddRange(sortedGenomes.GetRange(0, cutOffPoint));
            // Add the elites of this generation
            elites.AddRange(sortedGenomes.GetRange(0, Params.eliteSelection));

            // Now perform crossover
            newGenomes.AddRange(elites);
            foreach (Genome genome in crossOverParents)
            {
                // Select a random partner
                int randomPartner = random.Next(sortedGenomes.Count);
                // Crossover with the partner
                newGenomes.AddRange(genome.CrossOver(sortedGenomes[randomPartner]));
            }
            return newGenomes;
        }
    }
}
