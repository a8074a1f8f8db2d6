// Stand-in for the engine (UnityEngine): the scene's objects and components, written from the
// game's calls. Not the engine; it keeps the scene in memory and sends the engine's messages.
namespace UnityEngine
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.Reflection;

	public class Object
	{
		internal bool destroyed;

		public string name { get; set; }

		/// <summary>
		/// A destroyed object compares equal to null, as in the engine.
		/// </summary>
		public static bool operator ==( Object x, Object y )
		{
			bool xNull = (object)x == null || x.destroyed;
			bool yNull = (object)y == null || y.destroyed;
			return xNull || yNull ? xNull && yNull : ReferenceEquals( x, y );
		}

		public static bool operator !=( Object x, Object y )
		{
			return !( x == y );
		}

		public static implicit operator bool( Object obj )
		{
			return obj != null;
		}

		public override bool Equals( object obj )
		{
			return base.Equals( obj );
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Destroys at once; a GameObject takes its components and children with it.
		/// </summary>
		public static void Destroy( Object obj )
		{
			if ( !obj )
				return;
			if ( obj is GameObject go )
			{
				foreach ( Transform child in go.transform.children.ToArray() )
					Destroy( child.gameObject );
				foreach ( Component comp in go.components )
					comp.destroyed = true;
				go.transform.parentTransform?.children.Remove( go.transform );
				GameObject.all.Remove( go );
			}
			else if ( obj is Component comp )
			{
				comp.gameObject.components.Remove( comp );
			}
			obj.destroyed = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return GameObject.all.Where( go => go.activeInHierarchy )
				.SelectMany( go => go.components ).OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Keeps the object's root through level loads.
		/// </summary>
		public static void DontDestroyOnLoad( Object target )
		{
			( target as GameObject ?? ( (Component)target ).gameObject ).keptOnLoad = true;
		}
	}

	public class GameObject : Object
	{
		/// <summary>
		/// The live objects of the scene, in the order they were created.
		/// </summary>
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool keptOnLoad;

		public GameObject( string name, params Type[] components )
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			this.components.Add( transform );
			all.Add( this );
			foreach ( Type type in components )
				AddComponent( type );
		}

		public Transform transform { get; }

		public bool activeSelf { get; private set; } = true;

		public bool activeInHierarchy
		{
			get { return activeSelf && ( transform.parent == null || transform.parent.gameObject.activeInHierarchy ); }
		}

		/// <summary>
		/// The behaviours of the live objects.
		/// </summary>
		internal static MonoBehaviour[] LiveBehaviours()
		{
			return all.SelectMany( go => go.components ).OfType<MonoBehaviour>().ToArray();
		}

		public Component AddComponent( Type type )
		{
			var comp = (Component)Activator.CreateInstance( type );
			comp.gameObject = this;
			components.Add( comp );
			if ( activeInHierarchy )
				( comp as MonoBehaviour )?.Wake();
			return comp;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent( typeof( T ) );
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public void SetActive( bool value )
		{
			activeSelf = value;
			if ( activeInHierarchy )
				Wake();
		}

		/// <summary>
		/// Sends Awake to the behaviours that have not had it, here and in the active children.
		/// </summary>
		private void Wake()
		{
			foreach ( MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray() )
				behaviour.Wake();
			foreach ( Transform child in transform.children.ToArray() )
				if ( child.gameObject.activeSelf )
					child.gameObject.Wake();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		private bool awoken;
		private bool started;
		private readonly List<IEnumerator> routines = new List<IEnumerator>();

		internal bool Running
		{
			get { return this && enabled && gameObject.activeInHierarchy; }
		}

		internal void Wake()
		{
			if ( awoken )
				return;
			awoken = true;
			Send( "Awake" );
		}

		internal void Begin()
		{
			if ( started )
				return;
			started = true;
			Send( "Start" );
		}

		/// <summary>
		/// Runs the routine to its first yield, then once a frame after Update: null waits a frame,
		/// an AsyncOperation until it is done.
		/// </summary>
		public void StartCoroutine( IEnumerator routine )
		{
			if ( Resume( routine ) )
				routines.Add( routine );
		}

		private static bool Resume( IEnumerator routine )
		{
			return routine.Current is AsyncOperation op && !op.isDone || routine.MoveNext();
		}

		internal void RunCoroutines()
		{
			foreach ( IEnumerator routine in routines.ToArray() )
				if ( this && !Resume( routine ) )
					routines.Remove( routine );
		}

		/// <summary>
		/// Calls the behaviour's own method of that name, public or not, when it has one.
		/// </summary>
		internal void Send( string message, params object[] args )
		{
			for ( Type type = GetType(); type != typeof( MonoBehaviour ); type = type.BaseType )
			{
				MethodInfo method = type.GetMethod( message,
					BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly );
				if ( method != null )
				{
					method.Invoke( this, args );
					return;
				}
			}
		}
	}
}
