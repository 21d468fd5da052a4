using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Agilent.TMFramework.Connectivity.WebPageScraper;

namespace Agilent.TMFramework.Connectivity.Model.Controls
{
	/// <summary>
	/// One row of the LAN instrument grids. Worker threads fill in the host name and description
	/// after the row is shown, so every change is announced.
	/// </summary>
	public class ItemData : INotifyPropertyChanged
	{
		private bool _selected, _excluded, _isAceConfigured, _isLxi, _isSocket, _isHislip, _isVxi11;
		private string _description = string.Empty, _hostName = string.Empty, _mac = string.Empty, _lxiClass = string.Empty, _socketPort = string.Empty;

		public ItemData(IPAddressEX hostInfo)
		{
			HostInfo = hostInfo;
			InstrData = new DataDictionary();
		}

		public event PropertyChangedEventHandler PropertyChanged;

		[Browsable(false)]
		public IPAddressEX HostInfo { get; private set; }
		[Browsable(false)]
		public DataDictionary InstrData { get; set; }

		public bool Selected { get { return _selected; } set { Set(ref _selected, value, "Selected"); } }
		public bool Excluded { get { return _excluded; } set { Set(ref _excluded, value, "Excluded"); } }
		/// <summary>True when the configuration already holds this address and connection.</summary>
		public bool IsAceConfigured { get { return _isAceConfigured; } set { Set(ref _isAceConfigured, value, "IsAceConfigured"); } }
		public string Description { get { return _description; } set { Set(ref _description, value ?? string.Empty, "Description"); } }
		public string HostName { get { return _hostName; } set { Set(ref _hostName, value ?? string.Empty, "HostName"); } }
		public string Mac { get { return _mac; } set { Set(ref _mac, value ?? string.Empty, "Mac"); } }
		public string LxiClass { get { return _lxiClass; } set { Set(ref _lxiClass, value ?? string.Empty, "LxiClass"); } }
		public bool IsLxi { get { return _isLxi; } set { Set(ref _isLxi, value, "IsLxi"); } }
		public bool IsSocket { get { return _isSocket; } set { Set(ref _isSocket, value, "IsSocket"); } }
		public string SocketPort { get { return _socketPort; } set { Set(ref _socketPort, value ?? string.Empty, "SocketPort"); } }
		public bool IsHislip { get { return _isHislip; } set { Set(ref _isHislip, value, "IsHislip"); } }
		public bool IsVxi11 { get { return _isVxi11; } set { Set(ref _isVxi11, value, "IsVxi11"); } }

		/// <summary>
		/// The address column: host name (when known), IP address and connection, e.g.
		/// "scope1 (10.1.1.5) hislip0".
		/// </summary>
		public string AddressBlock
		{
			get
			{
				string ip = HostInfo != null && HostInfo.IsValidIpAddress ? HostInfo.IpAddressString : string.Empty;
				string name = _hostName.Length > 0 ? _hostName : (HostInfo != null && HostInfo.IsValidHostname ? HostInfo.Hostname : string.Empty);
				string text = name.Length > 0 && ip.Length > 0 && name != ip ? name + " (" + ip + ")" : name.Length > 0 ? name : ip;
				return text + " " + (_isSocket ? "SOCKET " + _socketPort : _isHislip ? "hislip0" : "inst0");
			}
		}

		/// <summary>
		/// The description column: the description with the MAC address and LXI class when known,
		/// e.g. "Oscilloscope; MAC 02:00:00:00:00:05; LXI C".
		/// </summary>
		public string CompositeDescription
		{
			get
			{
				string text = _description;
				if (_mac.Length > 0)
				{
					text += "; MAC " + _mac;
				}
				if (_isLxi || _lxiClass.Length > 0)
				{
					text += ("; LXI " + _lxiClass).TrimEnd();
				}
				return text;
			}
		}

		private void Set<T>(ref T field, T value, string name)
		{
			if (EqualityComparer<T>.Default.Equals(field, value))
			{
				return;
			}
			field = value;
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(name));
			}
		}
	}

	/// <summary>
	/// The rows of one grid. Rows are only appended (callbacks find them by index), possibly
	/// from several threads at once.
	/// </summary>
	public class ItemDataBindingList : BindingList<ItemData>
	{
		private readonly object _lock = new object();

		protected override void InsertItem(int index, ItemData item)
		{
			lock (_lock)
			{
				base.InsertItem(index, item);
			}
		}

		/// <summary>
		/// A copy of the rows, safe against concurrent appends.
		/// </summary>
		public ItemData[] Snapshot()
		{
			lock (_lock)
			{
				return this.ToArray();
			}
		}
	}

	/// <summary>
	/// The rows of an ItemDataBindingList that pass a filter, for binding to a grid. Changes to
	/// the list are passed on as ListChanged on the synchronizing object's thread.
	/// </summary>
	public class ItemDataBindingListView : IBindingListView, ITypedList
	{
		private readonly Func<object, string, bool> _predicate;
		private List<ItemData> _rows = new List<ItemData>();
		private ItemDataBindingList _source;
		private string _filter = string.Empty;

		public ItemDataBindingListView(Func<object, string, bool> predicate)
		{
			_predicate = predicate;
		}

		public event ListChangedEventHandler ListChanged;

		/// <summary>
		/// Marshals ListChanged; null raises it on the changing thread.
		/// </summary>
		public ISynchronizeInvoke SynchronizingObject { get; set; }

		public ItemDataBindingList DataSource
		{
			get { return _source; }
			set
			{
				if (_source != null)
				{
					_source.ListChanged -= Source_ListChanged;
				}
				_source = value;
				if (_source != null)
				{
					_source.ListChanged += Source_ListChanged;
				}
				Refresh(null);
			}
		}

		public string Filter
		{
			get { return _filter; }
			set
			{
				_filter = value ?? string.Empty;
				Refresh(null);
			}
		}

		public ItemData this[int index] { get { return _rows[index]; } }
		public int Count { get { return _rows.Count; } }

		private void Source_ListChanged(object sender, ListChangedEventArgs e)
		{
			ISynchronizeInvoke sync = SynchronizingObject;
			if (sync != null && sync.InvokeRequired)
			{
				sync.BeginInvoke(new Action<ListChangedEventArgs>(Refresh), new object[] { e });
			}
			else
			{
				Refresh(e);
			}
		}

		/// <summary>
		/// Rebuild the filtered rows. A change to a row that stays at the same place is passed
		/// on as an ItemChanged; anything else resets the list.
		/// </summary>
		private void Refresh(ListChangedEventArgs change)
		{
			List<ItemData> rows = _source == null ? new List<ItemData>() : _source.Snapshot().Where(r => _predicate(r, _filter)).ToList();
			List<ItemData> old = _rows;
			_rows = rows;
			ListChangedEventArgs args = new ListChangedEventArgs(ListChangedType.Reset, -1);
			if (change != null && change.ListChangedType == ListChangedType.ItemChanged && old.SequenceEqual(rows)
				&& change.NewIndex < _source.Count)
			{
				int index = rows.IndexOf(_source[change.NewIndex]);
				if (index < 0)
				{
					return;
				}
				args = new ListChangedEventArgs(ListChangedType.ItemChanged, index);
			}
			ListChangedEventHandler handler = ListChanged;
			if (handler != null)
			{
				handler(this, args);
			}
		}

		public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
		{
			return TypeDescriptor.GetProperties(typeof(ItemData));
		}

		public string GetListName(PropertyDescriptor[] listAccessors)
		{
			return typeof(ItemData).Name;
		}

		// Read-only list apart from editing rows in place (the Selected check box).
		object IList.this[int index] { get { return _rows[index]; } set { throw new NotSupportedException(); } }
		public bool AllowEdit { get { return true; } }
		public bool AllowNew { get { return false; } }
		public bool AllowRemove { get { return false; } }
		public bool SupportsChangeNotification { get { return true; } }
		public bool SupportsSearching { get { return false; } }
		public bool SupportsSorting { get { return false; } }
		public bool SupportsFiltering { get { return true; } }
		public bool SupportsAdvancedSorting { get { return false; } }
		public bool IsSorted { get { return false; } }
		public PropertyDescriptor SortProperty { get { return null; } }
		public ListSortDirection SortDirection { get { return ListSortDirection.Ascending; } }
		public ListSortDescriptionCollection SortDescriptions { get { return null; } }
		public bool IsReadOnly { get { return false; } }
		public bool IsFixedSize { get { return true; } }
		public bool IsSynchronized { get { return false; } }
		public object SyncRoot { get { return this; } }
		public void RemoveFilter() { Filter = string.Empty; }
		public bool Contains(object value) { return _rows.Contains(value as ItemData); }
		public int IndexOf(object value) { return _rows.IndexOf(value as ItemData); }
		public void CopyTo(Array array, int index) { ((ICollection)_rows).CopyTo(array, index); }
		public IEnumerator GetEnumerator() { return _rows.GetEnumerator(); }
		public object AddNew() { throw new NotSupportedException(); }
		public void AddIndex(PropertyDescriptor property) { }
		public void RemoveIndex(PropertyDescriptor property) { }
		public void ApplySort(PropertyDescriptor property, ListSortDirection direction) { throw new NotSupportedException(); }
		public void ApplySort(ListSortDescriptionCollection sorts) { throw new NotSupportedException(); }
		public void RemoveSort() { }
		public int Find(PropertyDescriptor property, object key) { throw new NotSupportedException(); }
		public int Add(object value) { throw new NotSupportedException(); }
		public void Clear() { throw new NotSupportedException(); }
		public void Insert(int index, object value) { throw new NotSupportedException(); }
		public void Remove(object value) { throw new NotSupportedException(); }
		public void RemoveAt(int index) { throw new NotSupportedException(); }
	}
}
