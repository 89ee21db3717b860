using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;

using FTM.UI.Converters;

using PersonContainer = Ancestry.PersonModel.Container;

namespace FTM.UI.FamilySearch.AddRelative
{
  /// <summary>
  /// Sorts the DataGrid on Relations FamilySearch.
  /// </summary>
  internal class CustomSorter : ICustomSorter
  {
    /// <summary>
    /// Converts a family relation into the text shown in a column.
    /// </summary>
    private readonly PMFamilyRelationConverter _converter = new PMFamilyRelationConverter();

    /// <summary>
    /// Gets or sets the sort direction.
    /// </summary>
    /// <value>
    /// The sort direction.
    /// </value>
    public ListSortDirection SortDirection { get; set; }

    /// <summary>
    /// Gets or sets the sort column.
    /// </summary>
    /// <value>
    /// The sort column.
    /// </value>
    public ListSortColumn SortColumn { get; set; }

    /// <summary>
    /// Gets or sets the data context container.
    /// </summary>
    /// <value>
    /// The data context container.
    /// </value>
    public PersonContainer DataContextContainer { get; set; }

    /// <summary>
    /// Sorts by DataGrid columns.
    /// </summary>
    /// <param name="x">The x.</param>
    /// <param name="y">The y.</param>
    /// <returns>
    /// The sort based on the column.
    /// </returns>
    public int Compare(object x, object y)
    {
      ListSortType sortType;
      string xText, yText;
      switch (SortColumn)
      {
        case ListSortColumn.Name:
          sortType = ListSortType.String;
          xText = GetRelationObject(x, "P");
          yText = GetRelationObject(y, "P");
          break;
        case ListSortColumn.Relation:
          sortType = ListSortType.String;
          xText = GetRelationObject(x, "T");
          yText = GetRelationObject(y, "T");
          break;
        case ListSortColumn.FSID:
          sortType = ListSortType.String;
          xText = GetRelationObject(x, "ID");
          yText = GetRelationObject(y, "ID");
          break;
        case ListSortColumn.Birth:
          sortType = ListSortType.Date;
          xText = GetRelationObject(x, "B");
          yText = GetRelationObject(y, "B");
          break;
        case ListSortColumn.Death:
          sortType = ListSortType.Date;
          xText = GetRelationObject(x, "D");
          yText = GetRelationObject(y, "D");
          break;
        default:
          return 0;
      }

      DateTime date1, date2;
      if (sortType == ListSortType.Date && DateTime.TryParse(xText, out date1) && DateTime.TryParse(yText, out date2))
      {
        switch (SortDirection)
        {
          case ListSortDirection.Ascending:
            return DateTime.Compare(date1, date2);
          default:
            return DateTime.Compare(date2, date1);
        }
      }

      switch (SortDirection)
      {
        case ListSortDirection.Ascending:
          return string.Compare(xText, yText, StringComparison.CurrentCulture);
        default:
          return string.Compare(yText, xText, StringComparison.CurrentCulture);
      }
    }

    /// <summary>
    /// Gets the relation object.
    /// </summary>
    /// <param name="relation">The family relation.</param>
    /// <param name="parameter">The parameter.</param>
    /// <returns>
    /// The string of the relation object.
    /// </returns>
    private string GetRelationObject(object relation, string parameter)
    {
      return _converter.Convert(new[] { relation, DataContextContainer }, null, parameter, CultureInfo.CurrentCulture).ToString();
    }
  }

  /// <summary>
  /// Definition of what a 'column' sorter must be.
  /// </summary>
  internal interface ICustomSorter : IComparer
  {
    /// <summary>
    /// Gets or sets sort direction.
    /// </summary>
    /// <value>
    /// The sort direction.
    /// </value>
    ListSortDirection SortDirection { get; set; }

    /// <summary>
    /// Gets or sets the sort column.
    /// </summary>
    /// <value>
    /// The sort column.
    /// </value>
    ListSortColumn SortColumn { get; set; }

    /// <summary>
    /// Gets or sets the data for the DataGrid's column.
    /// </summary>
    /// <value>
    /// The data for the DataGrid's column.
    /// </value>
    PersonContainer DataContextContainer { get; set; }
  }
}
