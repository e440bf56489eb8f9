/*
 * Success test for a search: Awake stores the goal node, and Evaluate succeeds when the current
 * node is that node.
 */
using UnityEngine;

namespace SimpleAI.Planning
{
public class ReachedGoalNode_SuccessCondition : SuccessCondition
    {
        private Node m_goalNode;

        public void Awake(Node goalNode)
        {
            m_goalNode = goalNode;
        }

        public override bool Evaluate(Node currentNode)
        {
            if (m_goalNode == currentNode) {
                return true;
            }
            return false;
        }
    }
}
