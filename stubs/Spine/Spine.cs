// Stands in for the Spine runtime (namespace Spine): a renderer, kept as plain state — the skin, slots,
// attachments, colours and the animations the game sets, with a track clock so Complete fires.
using System;
using System.Collections.Generic;

namespace Spine
{
	public class SkeletonData
	{
		public float width, height;
	}

	public class Skeleton
	{
		public readonly SkeletonData data;
		public float r = 1, g = 1, b = 1;
		public string Skin { get; private set; }
		readonly Dictionary<string, Slot> m_slots = new Dictionary<string, Slot>();

		public Skeleton(SkeletonData data) { this.data = data; }

		public Slot FindSlot(string slotName)
		{
			Slot slot;
			// An unknown name creates and keeps a new slot here, whereas Spine's FindSlot gives
			// null for a slot the skeleton does not have.
			if (!m_slots.TryGetValue(slotName, out slot)) m_slots[slotName] = slot = new Slot(slotName);
			return slot;
		}

		/// <summary>
		/// Any name is stored as the skin here, whereas Spine's SetSkin throws ArgumentException
		/// for a skin the skeleton data does not contain.
		/// </summary>
		public void SetSkin(string skinName) { Skin = skinName; }

		public void SetSlotsToSetupPose()
		{
			// Only alpha is reset here, whereas Spine also restores each slot's setup colour and
			// attachment.
			foreach (Slot slot in m_slots.Values) slot.a = 1;
		}
	}

	public class Slot
	{
		public readonly string Name;
		public float a = 1;
		public Attachment Attachment { get; set; }
		public Slot(string name) { Name = name; }
	}

	public class Attachment
	{
		public readonly string Name;
		public Attachment(string name) { Name = name; }
	}

	public class RegionAttachment : Attachment
	{
		public float Width, Height, Rotation, RegionOffsetX, RegionOffsetY, RegionOriginalWidth, RegionOriginalHeight;
		public string Path;
		public UnityEngine.Color Color = new UnityEngine.Color(1, 1, 1, 1);
		public RegionAttachment(string name) : base(name) { }
		public void SetColor(UnityEngine.Color color) { Color = color; }
		public void UpdateOffset() { }
	}

	public class Atlas
	{
		public readonly string Name;
		public Atlas(string name) { Name = name; }
	}

	public class AtlasAttachmentLoader
	{
		public AtlasAttachmentLoader(params Atlas[] atlases) { }

		public RegionAttachment NewRegionAttachment(object skin, string name, string path)
		{
			return new RegionAttachment(name) { Path = path };
		}
	}

	public class TrackEntry
	{
		public string Animation;
		public bool Loop;
		public float Time;
		public int LoopCount;
	}

	public class AnimationState
	{
		public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);
		public event CompleteDelegate Complete;

		// The stand-in has no animation data: every animation lasts this long.
		public const float Duration = 1f;
		readonly Dictionary<int, TrackEntry> m_tracks = new Dictionary<int, TrackEntry>();

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			return m_tracks[trackIndex] = new TrackEntry { Animation = animationName, Loop = loop };
		}

		public TrackEntry GetCurrent(int trackIndex)
		{
			TrackEntry entry;
			return m_tracks.TryGetValue(trackIndex, out entry) ? entry : null;
		}

		public void Update(float delta)
		{
			foreach (KeyValuePair<int, TrackEntry> track in new List<KeyValuePair<int, TrackEntry>>(m_tracks))
			{
				TrackEntry entry = track.Value;
				bool running = entry.Loop || entry.LoopCount == 0;
				entry.Time += delta;
				if (running && entry.Time >= Duration * (entry.LoopCount + 1) && Complete != null)
					Complete(this, track.Key, ++entry.LoopCount);
			}
		}

		public override string ToString()
		{
			TrackEntry entry = GetCurrent(0);
			return entry == null ? "<none>" : entry.Animation;
		}
	}
}
