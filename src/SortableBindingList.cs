using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace GPOJack.HELPERS
{
	// A BindingList that a DataGridView can sort by any property, ascending or descending.
	public class SortableBindingList<T> : BindingList<T>
	{
		private bool _isSorted;
		private PropertyDescriptor _sortProperty;
		private ListSortDirection _sortDirection;

		protected override bool SupportsSortingCore => true;

		protected override bool IsSortedCore => this._isSorted;

		protected override PropertyDescriptor SortPropertyCore => this._sortProperty;

		protected override ListSortDirection SortDirectionCore => this._sortDirection;

		protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
		{
			List<T> sorted = direction == ListSortDirection.Ascending ? this.Items.OrderBy(item => prop.GetValue(item)).ToList() : this.Items.OrderByDescending(item => prop.GetValue(item)).ToList();

			for (int i = 0; i < sorted.Count; i++)
			{
				this.Items[i] = sorted[i];
			}

			this._isSorted = true;
			this._sortProperty = prop;
			this._sortDirection = direction;

			this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
		}

		protected override void RemoveSortCore()
		{
			this._isSorted = false;
			this._sortProperty = null;
		}
	}
}
