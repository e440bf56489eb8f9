/*
 * Defines the test a planner applies to a node to decide success.
 */
namespace SimpleAI.Planning
{
public abstract class SuccessCondition
    {
        public abstract bool Evaluate(Node currentNode);
    }
}
