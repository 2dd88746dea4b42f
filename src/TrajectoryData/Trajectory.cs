using UnityEngine;

namespace TrajectoryData
{
	public delegate void FinishMovingDelegate();

	/// <summary>
	/// A place on a path: the point, the way it faces, and how far along the path it is.
	/// </summary>
	public interface IIteratorMover
	{
		Vector3 GetPoint();
		Quaternion GetRotation();
		float GetPosition();
	}

	/// <summary>
	/// Moves places along a path of the given length that starts at Start.
	/// </summary>
	public interface ITrajectoryMover
	{
		float Length { get; }
		float Start { get; }
		IIteratorMover GetIteratorMover(float position);
		void MoveTo(IIteratorMover iterator, float distance);
	}

	/// <summary>
	/// A path through its child objects in order: straight between them, turning from each one's
	/// facing to the next one's.
	/// </summary>
	public class Trajectory : MonoBehaviour, ITrajectoryMover
	{
		private class Iterator : IIteratorMover
		{
			public Trajectory Path;
			public float Position;

			public Vector3 GetPoint()
			{
				int segment;
				float t = Path.Locate(Position, out segment);
				return Vector3.Lerp(Path.transform.GetChild(segment).position, Path.transform.GetChild(segment + 1).position, t);
			}

			public Quaternion GetRotation()
			{
				int segment;
				float t = Path.Locate(Position, out segment);
				return Quaternion.Slerp(Path.transform.GetChild(segment).rotation, Path.transform.GetChild(segment + 1).rotation, t);
			}

			public float GetPosition()
			{
				return Position;
			}
		}

		public float Length
		{
			get
			{
				float length = 0f;
				for (int i = 1; i < transform.childCount; i++)
				{
					length += Vector3.Distance(transform.GetChild(i - 1).position, transform.GetChild(i).position);
				}
				return length;
			}
		}

		public float Start
		{
			get { return 0f; }
		}

		/// <summary>
		/// The segment the distance falls in, and how far along it (0 to 1).
		/// </summary>
		private float Locate(float distance, out int segment)
		{
			for (segment = 0; segment < transform.childCount - 2; segment++)
			{
				float length = Vector3.Distance(transform.GetChild(segment).position, transform.GetChild(segment + 1).position);
				if (distance <= length)
				{
					break;
				}
				distance -= length;
			}
			float last = Vector3.Distance(transform.GetChild(segment).position, transform.GetChild(segment + 1).position);
			return last > 0f ? Mathf.Clamp01(distance / last) : 0f;
		}

		public ITrajectoryMover GetTrajectoryMovier()
		{
			return this;
		}

		public IIteratorMover GetIteratorMover(float position)
		{
			return new Iterator { Path = this, Position = position };
		}

		public void MoveTo(IIteratorMover iterator, float distance)
		{
			Iterator place = (Iterator)iterator;
			place.Position = Mathf.Clamp(place.Position + distance, 0f, Length);
		}
	}
}
