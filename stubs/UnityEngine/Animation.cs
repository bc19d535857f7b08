// Engine stand-in (not Unity): Animator states and transitions, Animation clips and AudioSource
// clips, all taken from the view that holds them and advanced with time.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string m_name;

		public bool IsName(string name)
		{
			// Only the bare state name matches here and the layer index is ignored; Unity's IsName
			// also accepts the name with its layer, as in "Base Layer.Idle".
			return m_name == name;
		}
	}

	public class Animator : Behaviour
	{
		internal sealed class State
		{
			public string Name;
			public float Length;
			public string Next;
		}

		internal sealed class Transition
		{
			public string From;
			public string Trigger;
			public string To;
		}

		internal List<State> m_states = new List<State>();
		internal List<Transition> m_transitions = new List<Transition>();
		private HashSet<string> m_triggers = new HashSet<string>();
		private State m_current;
		private float m_time;

		public float speed = 1f;

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info = new AnimatorStateInfo();
			info.m_name = Current == null ? null : Current.Name;
			return info;
		}

		State Current
		{
			get
			{
				if (m_current == null && m_states.Count > 0)
					m_current = m_states[0];
				return m_current;
			}
		}

		public void SetTrigger(string name)
		{
			m_triggers.Add(name);
		}

		public void ResetTrigger(string name)
		{
			m_triggers.Remove(name);
		}

		State Find(string name)
		{
			return m_states.Find(s => s.Name == name);
		}

		/// <summary>Back to the first state when the object is activated again, as the engine rebinds it.</summary>
		internal override void OnEngineEnable()
		{
			m_current = null;
			m_time = 0;
			m_triggers.Clear();
		}

		internal override void EngineUpdate(float deltaTime)
		{
			if (!enabled || Current == null)
				return;
			foreach (Transition t in m_transitions)
			{
				if (m_triggers.Contains(t.Trigger) && (t.From == null || t.From == m_current.Name) && Find(t.To) != null)
				{
					m_triggers.Remove(t.Trigger);
					m_current = Find(t.To);
					m_time = 0;
					return;
				}
			}
			m_time += deltaTime * speed;
			if (m_current.Length > 0 && m_time >= m_current.Length && m_current.Next != null && Find(m_current.Next) != null)
			{
				m_current = Find(m_current.Next);
				m_time = 0;
			}
		}

		internal override Component CloneOnto(GameObject target)
		{
			Animator copy = (Animator)base.CloneOnto(target);
			copy.m_current = null;
			copy.m_time = 0;
			copy.m_triggers = new HashSet<string>();
			return copy;
		}
	}

	public sealed class Animation : Behaviour
	{
		internal List<KeyValuePair<string, float>> m_clips = new List<KeyValuePair<string, float>>();
		private string m_playing;
		private float m_time;

		public bool isPlaying { get { return m_playing != null; } }
		internal string PlayingClip { get { return m_playing; } }

		public bool Play()
		{
			// Unity's Play() plays the component's default clip; this stub has none and plays the
			// first clip in the list.
			return m_clips.Count > 0 && Play(m_clips[0].Key);
		}

		public bool Play(string animation)
		{
			if (!m_clips.Exists(c => c.Key == animation))
				return false;
			m_playing = animation;
			m_time = 0;
			return true;
		}

		public void Stop()
		{
			m_playing = null;
		}

		internal override void EngineUpdate(float deltaTime)
		{
			if (!enabled || m_playing == null)
				return;
			// There is no wrap mode here: a clip always stops once its length has passed, while
			// Unity's looping clips keep playing.
			m_time += deltaTime;
			if (m_time >= m_clips.Find(c => c.Key == m_playing).Value)
				m_playing = null;
		}
	}

	public sealed class AudioClip : Object
	{
		internal float m_length;

		public float length { get { return m_length; } }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public float volume = 1f;
		public float time;
		private bool m_playing;

		public bool isPlaying { get { return m_playing; } }

		public void Play()
		{
			m_playing = clip != null;
		}

		public void Pause()
		{
			m_playing = false;
		}

		public void Stop()
		{
			m_playing = false;
			time = 0;
		}

		internal override void OnEngineEnable()
		{
			if (playOnAwake)
				Play();
		}

		internal override void EngineUpdate(float deltaTime)
		{
			if (!m_playing)
				return;
			time += deltaTime;
			if (time >= clip.length)
			{
				if (loop && clip.length > 0)
					time -= clip.length;
				else
					Stop();
			}
		}
	}
}
