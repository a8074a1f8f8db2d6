// Stand-in for the engine (UnityEngine): Transform, written from the game's calls. World values
// apply the parent's rotation and position to the local ones; scale stays a local value.
namespace UnityEngine
{
	using System.Collections.Generic;

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		/// <summary>
		/// Setting it keeps the world position and rotation.
		/// </summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				parentTransform?.children.Remove( this );
				parentTransform = value;
				value?.children.Add( this );
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild( int index )
		{
			return children[index];
		}

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.rotation * localPosition + parent.position; }
			set { localPosition = parent == null ? value : Quaternion.Inverse( parent.rotation ) * ( value - parent.position ); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse( parent.rotation ) * value; }
		}

		public void LookAt( Vector3 worldPosition )
		{
			rotation = Quaternion.LookRotation( worldPosition - position );
		}
	}
}
