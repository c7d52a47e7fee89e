// Stands in for spine-unity (namespace Spine.Unity): the assets and the components that draw a skeleton.
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonDataAsset : ScriptableObject
	{
		public float scale = 0.01f;
		SkeletonData m_data;

		public SkeletonData GetSkeletonData(bool quiet)
		{
			// This stub never reads a skeleton file or atlas and always gives an empty
			// SkeletonData, whereas spine-unity builds the data from those assets.
			return m_data ?? (m_data = new SkeletonData());
		}
	}

	public class AtlasAsset : ScriptableObject
	{
		public Material[] materials = { new Material(Shader.Find("Spine/Skeleton")) };
		Atlas m_atlas;

		public Atlas GetAtlas()
		{
			return m_atlas ?? (m_atlas = new Atlas(name));
		}
	}

	public class SkeletonRenderer : MonoBehaviour
	{
		public SkeletonDataAsset skeletonDataAsset = new SkeletonDataAsset();
		public string initialSkinName = "default";
		Skeleton m_skeleton;

		public Skeleton skeleton
		{
			get { if (m_skeleton == null) Initialize(false); return m_skeleton; }
		}

		public virtual void Initialize(bool overwrite)
		{
			if (m_skeleton != null && !overwrite) return;
			m_skeleton = new Skeleton(skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(false) : new SkeletonData());
			m_skeleton.SetSkin(initialSkinName);
		}
	}

	public class SkeletonAnimation : SkeletonRenderer
	{
		public float timeScale = 1;
		public bool loop;
		AnimationState m_state;

		public AnimationState state
		{
			get { if (m_state == null) Initialize(false); return m_state; }
		}

		public string AnimationName
		{
			get { TrackEntry entry = state.GetCurrent(0); return entry == null ? null : entry.Animation; }
			set { state.SetAnimation(0, value, loop); }
		}

		public override void Initialize(bool overwrite)
		{
			if (m_state != null && !overwrite) return;
			base.Initialize(overwrite);
			m_state = new AnimationState();
		}

		void Update()
		{
			if (m_state != null) m_state.Update(Time.deltaTime * timeScale);
		}
	}
}
