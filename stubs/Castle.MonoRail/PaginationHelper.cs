// Replacement for Castle MonoRail 1.0 RC's PaginationHelper (not the library itself), written from this project's
// callers: one page of a list. Without a page number, the request's "page" parameter gives it (default 1).
using System;
using System.Collections;
using System.Linq;

namespace Castle.MonoRail.Framework.Helpers
{
    public class PaginationHelper
    {
        public static Page CreatePagination(IList list, int pageSize)
        {
            int page;
            int.TryParse(RailsEngineContext.Current?.Params["page"], out page);
            return CreatePagination(list, pageSize, page);
        }

        public static Page CreatePagination(IList list, int pageSize, int currentPage) { return new Page(list, pageSize, currentPage); }
    }

    /// <summary>The items of one page (1-based index, kept between 1 and the last page) and where the others are.</summary>
    public class Page : IEnumerable
    {
        readonly object[] items;

        public Page(IList list, int pageSize, int currentPage)
        {
            TotalItems = list.Count;
            LastIndex = Math.Max(1, (TotalItems + pageSize - 1) / pageSize);
            CurrentIndex = Math.Min(Math.Max(1, currentPage), LastIndex);
            items = list.Cast<object>().Skip((CurrentIndex - 1) * pageSize).Take(pageSize).ToArray();
        }

        public int TotalItems { get; }
        public int CurrentIndex { get; }
        public int LastIndex { get; }
        public int PreviousIndex => CurrentIndex - 1;
        public int NextIndex => CurrentIndex + 1;
        public bool HasPreviousPage => CurrentIndex > 1;
        public bool HasNextPage => CurrentIndex < LastIndex;
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }
}
