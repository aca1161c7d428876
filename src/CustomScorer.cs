/*
 * Base class for option scorers that adds the serialized maximum score its subclasses return.
 */
using Apex.AI;
using Apex.Serialization;

public abstract class CustomScorer<T> : OptionScorerBase<T>
{
    [ApexSerialization]
    [FriendlyName("Score", "How much this scorer can score at maximum")]
    public float score;
}
