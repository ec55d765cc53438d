// Stands in for the game's cloud backend, the server behind NiftyNetwork: an in-process record
// store kept for the run. Records belong to named classes and hold named fields; the store saves,
// updates, deletes, finds by field values, sorts, limits and counts them. The machine clock is the
// server time.
using System;
using System.Collections.Generic;
using System.Linq;

public class NiftyRecord
{
	public string objectId;
	public Dictionary<string, object> fields = new Dictionary<string, object>();

	public object this[string key]
	{
		get { object v; return key == "objectId" ? objectId : fields.TryGetValue(key, out v) ? v : null; }
		set { fields[key] = value; }
	}

	/// <summary>The field's value, or def when the record has no such field.</summary>
	public T Get<T>(string key, T def = default(T))
	{
		object v;
		return fields.TryGetValue(key, out v) && v is T ? (T)v : def;
	}

	public NiftyRecord Copy()
	{
		return new NiftyRecord { objectId = objectId, fields = new Dictionary<string, object>(fields) };
	}
}

public static class NiftyBackend
{
	private static readonly Dictionary<string, Dictionary<string, NiftyRecord>> classes = new Dictionary<string, Dictionary<string, NiftyRecord>>();
	private static int lastId;

	/// <summary>Moves the server clock away from the machine clock (tests step through days and hours).</summary>
	public static TimeSpan ClockOffset;

	public static DateTime Now { get { return DateTime.Now + ClockOffset; } }

	private static Dictionary<string, NiftyRecord> Class(string className)
	{
		Dictionary<string, NiftyRecord> c;
		if (!classes.TryGetValue(className, out c))
		{
			c = new Dictionary<string, NiftyRecord>();
			classes[className] = c;
		}
		return c;
	}

	/// <summary>Stores a copy of the record: a new one gets an id, one with a known id is updated. Returns the stored copy.</summary>
	public static NiftyRecord Save(string className, NiftyRecord record)
	{
		NiftyRecord stored = record.Copy();
		if (string.IsNullOrEmpty(stored.objectId))
		{
			stored.objectId = (++lastId).ToString("x8") + Guid.NewGuid().ToString("N").Substring(0, 8);
		}
		Class(className)[stored.objectId] = stored;
		return stored.Copy();
	}

	public static NiftyRecord Fetch(string className, string objectId)
	{
		NiftyRecord r;
		return objectId != null && Class(className).TryGetValue(objectId, out r) ? r.Copy() : null;
	}

	public static bool Delete(string className, string objectId)
	{
		return objectId != null && Class(className).Remove(objectId);
	}

	public static NiftyQuery Query(string className)
	{
		return new NiftyQuery(Class(className).Values);
	}

	/// <summary>Empties every class and sets the clock back to the machine's.</summary>
	public static void Reset()
	{
		classes.Clear();
		ClockOffset = TimeSpan.Zero;
	}
}

public class NiftyQuery
{
	private IEnumerable<NiftyRecord> records;
	private IOrderedEnumerable<NiftyRecord> ordered;
	private int limit = -1;

	public NiftyQuery(IEnumerable<NiftyRecord> source)
	{
		records = source;
	}

	// Filters go before OrderBy.
	public NiftyQuery WhereEqual(string key, object value)
	{
		records = records.Where(r => Equals(r[key], value));
		return this;
	}

	public NiftyQuery WhereNotEqual(string key, object value)
	{
		records = records.Where(r => !Equals(r[key], value));
		return this;
	}

	/// <summary>Sorts by the field; a second call sorts ties by the next field.</summary>
	public NiftyQuery OrderBy(string key, bool descending = false)
	{
		Func<NiftyRecord, object> k = r => r[key];
		if (ordered == null)
		{
			ordered = descending ? records.OrderByDescending(k, Comparer<object>.Default) : records.OrderBy(k, Comparer<object>.Default);
		}
		else
		{
			ordered = descending ? ordered.ThenByDescending(k, Comparer<object>.Default) : ordered.ThenBy(k, Comparer<object>.Default);
		}
		records = ordered;
		return this;
	}

	public NiftyQuery Limit(int count)
	{
		limit = count;
		return this;
	}

	public List<NiftyRecord> Find()
	{
		IEnumerable<NiftyRecord> r = limit >= 0 ? records.Take(limit) : records;
		return r.Select(x => x.Copy()).ToList();
	}

	public int Count()
	{
		return records.Count();
	}
}
