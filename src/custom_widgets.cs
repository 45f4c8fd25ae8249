/*
 * Models wakeup sources for binding: each item has an enabled flag and a trigger edge. The list
 * holds at most 13 items and packs them into two words, one enable bit per item and two edge bits
 * per item.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System;

namespace IxdeLio
{
	public class WakeupSourceItem : ViewModelBase
	{		
		/// <summary>
		/// Count lies past the last valid edge; the three real values 0 to 2 fit in the two bits
		/// per item used by SerializeEdges.
		/// </summary>
		public enum WakeupEdge {Both=0, Rising, Falling, Count};
		private bool m_enabled = false;
		private WakeupEdge m_edge;
		private System.Windows.Visibility m_visibility;
		private bool m_available = true;

		public bool enabled
		{
			get{return m_enabled;}
			set
			{
				m_enabled = value;
				RaisePropertyChanged("enabled");
			}
		}

		public WakeupEdge edge
		{
			get{return m_edge;}
			set
			{
				m_edge = value;
				// edge and edge_index share m_edge, so this raises the change for the index form
				// that bindings observe.
				RaisePropertyChanged("edge_index");
			}
		}

		public int edge_index
		{
			get{return (int)m_edge;}
			set
			{
				m_edge = (WakeupEdge)value;
				RaisePropertyChanged("edge_index");
			}
		}

		public System.Windows.Visibility visibility
		{
			get{return m_visibility;}
			set
			{
				m_visibility = value;
				RaisePropertyChanged("visibility");
			}
		}

		public bool available
		{
			get{return m_available;}
			set
			{
				m_available = value;
				RaisePropertyChanged("available");
			}
		}

		/// <summary>
		/// Both counts as rising here and as falling in isFalling.
		/// </summary>
		public bool isRising
		{
			get{return (edge == WakeupEdge.Rising || edge == WakeupEdge.Both);}
		}

		public bool isFalling
		{
			get{return (edge == WakeupEdge.Falling || edge == WakeupEdge.Both);}
		}

		/// <summary>
		/// Maps display text to the edge value.
		/// </summary>
		static public Dictionary<string, WakeupEdge> WakeUpEdgeLookup = new Dictionary<string, WakeupEdge>() 
		{  
			{"Both Edges", WakeupEdge.Both}, {"Rising Edge", WakeupEdge.Rising}, {"Falling Edge", WakeupEdge.Falling}
		};

		public WakeupSourceItem() {}

		public WakeupSourceItem(bool value, WakeupEdge edge)
		{
			m_enabled = value;
			m_edge = edge;
		}
	}

	public class WakeupSourceList : List<WakeupSourceItem>
	{
		public const int GPIO1_INDEX = 0;
		private readonly int MAX_ITEMS = 13;
		
		public WakeupSourceList()
		{
			for(int i = 0; i < MAX_ITEMS; i++)
			{
				this.Add(new WakeupSourceItem());
			}
		}

		public WakeupSourceList(uint bitfield)
		{
			for(int i = 0; i < MAX_ITEMS; i++)
			{
				this.Add(new WakeupSourceItem());
			}

			this.bitfield = bitfield;
		}

		/// <summary>
		/// Copies only enabled and edge; visibility and available start at their defaults, and any
		/// items beyond 13 are dropped by Add.
		/// </summary>
		public WakeupSourceList(WakeupSourceList list)
		{
			foreach(WakeupSourceItem item in list)
			{
				this.Add(new WakeupSourceItem(item.enabled, item.edge));
			}
		}

		/// <summary>
		/// Bit i mirrors item i's enabled flag. For example, 0x5 enables items 0 and 2; bits at or
		/// above Count are ignored on set.
		/// </summary>
		public uint bitfield
		{
			get
			{
				uint bitfield = 0;

				for(int i = 0; i < this.Count; i++)
				{
					if(this.ElementAt(i).enabled)
					{
						bitfield |= (uint)(1 << i);
					}
				}

				return bitfield;
			}
			set
			{
				for(int i = 0; i < this.Count; i++)
				{
					this.ElementAt(i).enabled = ((1 << i) & value) != 0;
				}
			}
		}

		/// <summary>
		/// Because this hides List.Add rather than overriding it, the 13-item cap applies only to
		/// calls made through a WakeupSourceList reference.
		/// </summary>
		public new void Add(WakeupSourceItem item)
		{
			if(this.Count < MAX_ITEMS)
			{
				base.Add(item);
			}
			else
			{
				//Not going to add a 14th element - list is capped at the max size
			}
		}

		/// <summary>
		/// Item i occupies bits 2i and 2i+1. For example, item 1 set to Falling (2) contributes 2
		/// &lt;&lt; 2 = 8; 13 items use 26 bits.
		/// </summary>
		public ulong SerializeEdges()
		{
			ulong rtn = 0;

			for(int i = 0; i < this.Count; i++)
			{
				var shifted_index = i * 2;
				rtn |= (ulong)this.ElementAt(i).edge << shifted_index;
			}

			return rtn;
		}

		/// <summary>
		/// Masks two bits per item; a stored 3 would come back as WakeupEdge.Count.
		/// </summary>
		public void DeserializeEdges(ulong edges)
		{
			for(int i = 0; i < this.Count; i++)
			{
				var shifted_index = i * 2;
				this.ElementAt(i).edge = (WakeupSourceItem.WakeupEdge)((edges >> shifted_index) & 0x3);
			}
		}
	}
}
