/*
 * An integer 2D grid point with component-wise arithmetic, value equality and explicit conversions
 * to and from Unity vectors. Integer operands keep the result a Point2, while float operands
 * produce a Vector2.
 */
using UnityEngine;

public struct Point2
{
    /// <summary>
    /// Chaining to this() zeroes the struct so its auto-property setters may be called in the
    /// constructor.
    /// </summary>
    public Point2(int x, int y) : this()
    {
        X = x;
        Y = y;
    }

    public int X { get; set; }

    public int Y { get; set; }

    public static Point2 Zero
    {
        get
        {
            return new Point2(0, 0);
        }
    }

    public static Point2 One
    {
        get
        {
            return new Point2(1, 1);
        }
    }

    public static Point2 UnitX
    {
        get
        {
            return new Point2(1, 0);
        }
    }

    public static Point2 UnitY
    {
        get
        {
            return new Point2(0, 1);
        }
    }

    /// <summary>
    /// Euclidean length in floats; for example (3,4) gives 5.
    /// </summary>
    public float Length
    {
        get
        {
            return Mathf.Sqrt(Mathf.Pow(X, 2) + Mathf.Pow(Y, 2));
        }
    }


    /// <summary>
    /// Manhattan distance: from (0,0) to (3,4) gives 7, while AbsoluteDistance gives 5.
    /// </summary>
    public static int Distance(Point2 left, Point2 right)
    {
        return Mathf.Abs(left.X - right.X) + Mathf.Abs(left.Y - right.Y);
    }

    public static float AbsoluteDistance(Point2 left, Point2 right)
    {
        return Mathf.Sqrt(Mathf.Pow(left.X - right.X, 2) + Mathf.Pow(left.Y - right.Y, 2));
    }


    public override string ToString()
    {
        return "[" + X + "/" + Y + "]";
    }

    public override bool Equals(object obj)
    {
        if (obj == null || !(obj is Point2))
            return false;

        Point2 other = (Point2)obj;
        return this == other;
    }

    public override int GetHashCode()
    {
        // Hashes the text "X_Y", so points equal under == always produce equal hashes.
        return (X + "_" + Y).GetHashCode();
    }


    public static Point2 operator +(Point2 left, Point2 right)
    {
        return new Point2(left.X + right.X, left.Y + right.Y);
    }

    public static Point2 operator -(Point2 left, Point2 right)
    {
        return new Point2(left.X - right.X, left.Y - right.Y);
    }

    public static Point2 operator -(Point2 value)
    {
        return new Point2(-value.X, -value.Y);
    }

    public static Point2 operator *(Point2 left, int constant)
    {
        return new Point2(left.X * constant, left.Y * constant);
    }

    public static Vector2 operator *(Point2 left, float constant)
    {
        return new Vector2(left.X * constant, left.Y * constant);
    }

    public static Point2 operator *(int constant, Point2 right)
    {
        return new Point2(right.X * constant, right.Y * constant);
    }

    public static Vector2 operator *(float constant, Point2 right)
    {
        return new Vector2(right.X * constant, right.Y * constant);
    }

    /// <summary>
    /// Integer division truncates toward zero: (5,-5)/2 gives (2,-2), and a constant of 0 throws
    /// DivideByZeroException.
    /// </summary>
    public static Point2 operator /(Point2 left, int constant)
    {
        return new Point2(left.X / constant, left.Y / constant);
    }

    public static Vector2 operator /(Point2 left, float constant)
    {
        return new Vector2(left.X / constant, left.Y / constant);
    }

    public static bool operator ==(Point2 left, Point2 right)
    {
        return (left.X == right.X) && (left.Y == right.Y);
    }

    public static bool operator !=(Point2 left, Point2 right)
    {
        return (left == right) == false;
    }

    public static explicit operator Vector2(Point2 other)
    {
        return new Vector2(other.X, other.Y);
    }

    public static explicit operator Vector3(Point2 other)
    {
        return new Vector3(other.X, other.Y, 0);
    }

    /// <summary>
    /// The casts truncate toward zero, so (-0.5, 1.9) becomes (0,1); the Vector3 conversion also
    /// drops z.
    /// </summary>
    public static explicit operator Point2(Vector2 other)
    {
        return new Point2((int)other.x, (int)other.y);
    }

    public static explicit operator Point2(Vector3 other)
    {
        return new Point2((int)other.x, (int)other.y);
    }
}
