// Stand-in for the SimpleAI kit's path-request interfaces: IPathAgent is told the outcome of the path
// request it made; IPathRequestQuery is that request, with its solution once found.
using UnityEngine;

namespace SimpleAI.Navigation
{
    public interface IPathAgent
    {
        void OnPathRequestSucceeded(IPathRequestQuery request);
        void OnPathRequestFailed();
    }

    public interface IPathRequestQuery
    {
        Vector3 GetStartPos();
        Vector3 GetGoalPos();
        IPathAgent GetPathAgent();
        bool HasSuccessfullyCompleted();
        bool HasFailed();
        // The path in world positions: the start, the centres of the cells passed, the goal.
        Vector3[] GetSolutionPath();
    }
}
