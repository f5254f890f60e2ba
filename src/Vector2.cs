using System;

namespace BattleGroupModel
{
    /// <summary>
    /// A position or direction in the world; Invalid stands for no position.
    /// </summary>
    public struct Vector2
    {
        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X;
        public float Y;

        /// <summary>
        /// A sentinel no real position takes; it equals itself.
        /// </summary>
        public static readonly Vector2 Invalid = new Vector2(float.MinValue, float.MinValue);

        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.X + b.X, a.Y + b.Y);
        }

        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.X - b.X, a.Y - b.Y);
        }

        public static Vector2 operator *(Vector2 a, float amount)
        {
            return new Vector2(a.X * amount, a.Y * amount);
        }

        public static bool operator ==(Vector2 a, Vector2 b)
        {
            return a.X == b.X && a.Y == b.Y;
        }

        public static bool operator !=(Vector2 a, Vector2 b)
        {
            return !(a == b);
        }

        /// <summary>
        /// A null iVector2 gives Invalid.
        /// </summary>
        public static explicit operator Vector2(iVector2 value)
        {
            if (value == null)
            {
                return Invalid;
            }
            return new Vector2(value.X, value.Y);
        }

        public override bool Equals(object obj)
        {
            return obj is Vector2 && this == (Vector2)obj;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(X, Y);
        }

        public float Magnitude()
        {
            return (float)Math.Sqrt(X * X + Y * Y);
        }

        /// <summary>
        /// A new vector of length one; zero stays zero.
        /// </summary>
        public Vector2 Normalize()
        {
            float magnitude = Magnitude();
            if (magnitude == 0)
            {
                return this;
            }
            return new Vector2(X / magnitude, Y / magnitude);
        }

        /// <summary>
        /// Unsigned angle in radians; 0 when either vector is zero.
        /// </summary>
        public float AngleBetween(Vector2 other)
        {
            float magnitudes = Magnitude() * other.Magnitude();
            if (magnitudes == 0)
            {
                return 0;
            }
            float cosine = (X * other.X + Y * other.Y) / magnitudes;
            return (float)Math.Acos(Math.Min(1, Math.Max(-1, cosine)));
        }

        public Vector2 Lerp(Vector2 to, float amount)
        {
            return this + (to - this) * amount;
        }

        /// <summary>
        /// Turned by the angle in radians; positive turns toward Right (clockwise on screen).
        /// </summary>
        public Vector2 Rotate(float radians)
        {
            float cos = (float)Math.Cos(radians);
            float sin = (float)Math.Sin(radians);
            return new Vector2(X * cos - Y * sin, X * sin + Y * cos);
        }

        /// <summary>
        /// The unit direction turned from this one toward target by at most maxRadians.
        /// </summary>
        public Vector2 RotateTowards(Vector2 target, float maxRadians)
        {
            float angle = AngleBetween(target);
            if (angle <= maxRadians)
            {
                return target.Normalize();
            }
            float sign = X * target.Y - Y * target.X < 0 ? -1 : 1;
            return Normalize().Rotate(sign * maxRadians);
        }
    }
}
