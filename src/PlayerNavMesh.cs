/*
 * Walks the player with a NavMeshAgent to a point or to a named NPC, and reports when it has
 * arrived. Each frame Update checks whether NavMesh movement has come within 0.55 of posGoal, and
 * if so hands control back to Normal movement through WorldPlayer. SetAgentMove switches between
 * agent-driven and manual movement by enabling the agent and setting the animator's input
 * magnitude.
 */
using UnityEngine;
using UnityEngine.AI;

public class PlayerNavMesh : MonoBehaviour
{
    /// <summary>
    /// Arrival radius shared by CheckMoveDone and ChecDisPos.
    /// </summary>
    private float _distanceMin = .55f;
    private StateMove _stateMove;
    public StateMove StateMove { get => _stateMove; set => _stateMove = value; }
    private Vector3 posGoal;
    /// <summary>
    /// Both are properties that call GetComponent on every access, not cached fields.
    /// </summary>
    private WorldPlayer _worldPlayer => GetComponent<WorldPlayer>();
    private NavMeshAgent _navmeshPlayer => GetComponent<NavMeshAgent>();
    private bool _isRunning;

    private void Update()
    {
        // Arrival is only checked while StateMove is NavMesh, so a stale posGoal has no effect in
        // other states.
        if (_stateMove == StateMove.NavMesh && CheckMoveDone())
        {
            _worldPlayer.ChangeState(StateMove.Normal);
        }
    }


    public void MoveToNpc(string nameNpc)
    {
        GetPosNpc(nameNpc);
        _navmeshPlayer.SetDestination(posGoal);
    }

    public void MoveToPos(Vector3 posMove)
    {
        posGoal = posMove;
        _navmeshPlayer.SetDestination(posGoal);
    }

    /// <summary>
    /// Every entry is scanned and the last one with a matching name wins; if none match, posGoal
    /// keeps its previous value.
    /// </summary>
    private void GetPosNpc(string nameNpc)
    {
        foreach (var item in Singleton<NPCData>.Instance.ListNPCInfo.listNPCs)
        {
            if (nameNpc.Equals(item.name))
            {
                posGoal = new Vector3((float)item.positionX, (float)item.positionY, (float)item.positionZ);
            }
        }
    }

    public void EnableNavMesh(bool isActive)
    {
        _navmeshPlayer.enabled = isActive;
    }

    public bool CheckMoveDone()
    {
        if (Vector3.Distance(gameObject.transform.position, posGoal) <= _distanceMin)
            return true;
        return false;
    }

    public bool ChecDisPos(Vector3 pos)
    {
        if (Vector3.Distance(gameObject.transform.position, pos) <= _distanceMin)
            return true;
        return false;
    }

    public void ResetPath()
    {
        // ResetPath is only called when the agent exists and currently has a path.
        if (_navmeshPlayer != null && _navmeshPlayer.hasPath)
            _navmeshPlayer.ResetPath();
    }

    public bool IsMissingPath()
    {
        // Only a partial path counts as missing; complete and invalid paths both return false.
        if (_navmeshPlayer.pathStatus != NavMeshPathStatus.PathPartial)
            return false;

        return true;
    }

    public void SetAgentMove(bool isAi, Animator animator)
    {
        // Any current path is dropped before switching modes. AI mode sets InputMagnitude to 1 and
        // enables the agent; manual mode sets it to 0 and disables the agent.
        ResetPath();
        if (isAi)
        {
            animator.SetFloat(Invector.vCharacterController.vAnimatorParameters.InputMagnitude, 1);
            EnableNavMesh(true);
            return;
        }
        animator.SetFloat(Invector.vCharacterController.vAnimatorParameters.InputMagnitude, 0);
        EnableNavMesh(false);
    }
}
