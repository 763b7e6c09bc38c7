/*
 * Tree node value whose equality and hash code depend only on Code. Two instances with the same
 * Code but a different Name or Price compare equal and hash alike.
 */
using System;

namespace jalvibex.Client.FrameWork.Component
{
    public class TreeValue : IEquatable<TreeValue>
    {
        public TreeValue(string name, string code)
        {


            Name = name;
            Code = code;
        }

        public decimal? Price { get; set; }
        public string Name { get; init; }
        public string Code { get; set; }

        public bool Equals(TreeValue? other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Two values whose Code is null compare equal, which matches their shared hash code of
            // 0.
            return Code == other.Code;
        }

        public override bool Equals(object? obj) => Equals(obj as TreeValue);

        public override int GetHashCode() => Code?.GetHashCode() ?? 0;
    }
}
