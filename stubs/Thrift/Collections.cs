// Replacement for the Apache Thrift C# runtime (synchronous 0.9-style API): THashSet, TCollections and the generated code's TStringBuilder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Thrift.Collections
{
    public class THashSet<T> : HashSet<T>
    {
        public THashSet() { }
        public THashSet(IEnumerable<T> items) : base(items) { }
    }

    public static class TCollections
    {
        // Lists compare in order, sets regardless of order, maps by key; nested collections compare by content.
        public static bool Equals(IEnumerable first, IEnumerable second)
        {
            if (first == null || second == null) return first == second;
            // Thrift's own TCollections.Equals walks both collections in step, so there sets and
            // maps compare in enumeration order; here order matters only for an IList.
            IDictionary d1 = first as IDictionary, d2 = second as IDictionary;
            if (d1 != null && d2 != null)
            {
                if (d1.Count != d2.Count) return false;
                foreach (DictionaryEntry e in d1)
                    if (!d2.Contains(e.Key) || !Same(e.Value, d2[e.Key])) return false;
                return true;
            }
            List<object> a = first.Cast<object>().ToList(), b = second.Cast<object>().ToList();
            if (a.Count != b.Count) return false;
            if (first is IList) return !a.Where((x, i) => !Same(x, b[i])).Any();
            return a.All(x => b.Any(y => Same(x, y)));
        }

        /// <summary>
        /// Thrift folds every element in enumeration order (hash * 397 ^ element); here only an
        /// IList does, and sets add element hashes so equal sets hash alike.
        /// </summary>
        public static int GetHashCode(IEnumerable enumerable)
        {
            if (enumerable == null) return 0;
            int hash = 0;
            if (enumerable is IDictionary d)
                foreach (DictionaryEntry e in d) hash += Hash(e.Key) * 31 ^ Hash(e.Value);
            else if (enumerable is IList)
                foreach (object o in enumerable) hash = hash * 397 ^ Hash(o);
            else
                foreach (object o in enumerable) hash += Hash(o);
            return hash;
        }

        static bool Same(object a, object b)
        {
            IEnumerable ea = a as IEnumerable, eb = b as IEnumerable;
            return ea != null && eb != null && !(a is string) ? Equals(ea, eb) : object.Equals(a, b);
        }

        static int Hash(object o)
        {
            return o is IEnumerable e && !(o is string) ? GetHashCode(e) : o == null ? 0 : o.GetHashCode();
        }
    }

    // Not part of Apache Thrift: the generated ToString() methods build their text with it.
    public class TStringBuilder
    {
        readonly StringBuilder sb;

        public TStringBuilder() { sb = new StringBuilder(); }
        public TStringBuilder(string value) { sb = new StringBuilder(value); }

        public TStringBuilder Append(object value)
        {
            Print(value);
            return this;
        }

        void Print(object value)
        {
            if (value == null) sb.Append("null");
            else if (value is string) sb.Append((string)value);
            else if (value is byte[]) sb.Append(BitConverter.ToString((byte[])value).Replace("-", " "));
            else if (value is IDictionary)
            {
                sb.Append('{');
                bool first = true;
                foreach (DictionaryEntry e in (IDictionary)value)
                {
                    if (!first) sb.Append(", ");
                    first = false;
                    Print(e.Key); sb.Append(": "); Print(e.Value);
                }
                sb.Append('}');
            }
            else if (value is IEnumerable)
            {
                sb.Append('[');
                bool first = true;
                foreach (object o in (IEnumerable)value)
                {
                    if (!first) sb.Append(", ");
                    first = false;
                    Print(o);
                }
                sb.Append(']');
            }
            else sb.Append(value);
        }

        public override string ToString() { return sb.ToString(); }
    }
}
