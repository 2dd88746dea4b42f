// Stand-in for the Unity engine's navigation mesh: every area is open ground, so a path is the
// straight line between its ends when no scenery (a collider on the Default layer) stands across it,
// and invalid otherwise.
namespace UnityEngine
{
	public enum NavMeshPathStatus
	{
		PathComplete,
		PathInvalid
	}

	public class NavMeshPath
	{
		public NavMeshPathStatus status = NavMeshPathStatus.PathInvalid;
		public Vector3[] corners = new Vector3[0];
	}

	public static class NavMesh
	{
		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
		{
			Vector3 line = targetPosition - sourcePosition;
			RaycastHit hit;
			bool blocked = Physics.Raycast(new Ray(sourcePosition, line), out hit, line.magnitude, 1);
			path.status = blocked ? NavMeshPathStatus.PathInvalid : NavMeshPathStatus.PathComplete;
			path.corners = blocked ? new Vector3[0] : new[] { sourcePosition, targetPosition };
			return !blocked;
		}
	}
}
