/*
 * Contract for evaluating a list of logged entries of type T.
 */
using System.Collections.Generic;

public interface IGameEvaluator<T>
{
    void Evaluate(List<T> log);
}
