using System;
using System.Collections.Generic;
using Keiwando.BigInteger;
using UnityEngine;

/// <summary>
/// Shared maths: random numbers from one seeded generator, angles in degrees from up, and the
/// short form of big numbers.
/// </summary>
public static class Helper
{
    private static System.Random random = new System.Random();

    /// <summary>
    /// K, M, B, T, then two letters: aa, ab ... az, ba ...
    /// </summary>
    private static readonly string[] units = { "", "K", "M", "B", "T" };

    public static void SetRandomSeed(int _seed)
    {
        random = new System.Random(_seed);
    }

    /// <summary>
    /// The upper bound is excluded: RandomRange(0, 3) gives 0, 1 or 2.
    /// </summary>
    public static int RandomRange(int _min, int _max)
    {
        return _max <= _min ? _min : random.Next(_min, _max);
    }

    public static float RandomRange(float _min, float _max)
    {
        return _min + (float)random.NextDouble() * (_max - _min);
    }

    /// <summary>
    /// _count different items in random order, or all of them when the list is shorter.
    /// </summary>
    public static List<T> RandomFromList<T>(List<T> _list, int _count, System.Random _random)
    {
        List<T> left = new List<T>(_list);
        List<T> result = new List<T>();
        while (result.Count < _count && left.Count > 0)
        {
            int index = _random.Next(0, left.Count);
            result.Add(left[index]);
            left.RemoveAt(index);
        }
        return result;
    }

    public static Vector2 InsideUnitCircle()
    {
        double angle = random.NextDouble() * 2 * Math.PI;
        float radius = (float)Math.Sqrt(random.NextDouble());
        return new Vector2((float)Math.Cos(angle) * radius, (float)Math.Sin(angle) * radius);
    }

    /// <summary>
    /// Direction of an angle turned clockwise from up: 90 gives right.
    /// </summary>
    public static Vector2 DirFromAngle(float _angle)
    {
        double rad = _angle * Math.PI / 180;
        return new Vector2((float)Math.Sin(rad), (float)Math.Cos(rad));
    }

    /// <summary>
    /// Direction of an angle turned anticlockwise from up, as a z rotation turns: 90 gives left.
    /// </summary>
    public static Vector2 DirFromAngleAnti(float _angle)
    {
        double rad = _angle * Math.PI / 180;
        return new Vector2(-(float)Math.Sin(rad), (float)Math.Cos(rad));
    }

    public static float AngleFromDir(Vector2 _dir)
    {
        return (float)(Math.Atan2(_dir.x, _dir.y) * 180 / Math.PI);
    }

    /// <summary>
    /// The z rotation that turns up into _dir, for Quaternion.AngleAxis(angle, Vector3.forward).
    /// </summary>
    public static float AngleFromDirAnti(Vector2 _dir)
    {
        return (float)(Math.Atan2(-_dir.x, _dir.y) * 180 / Math.PI);
    }

    public static Vector2 InToBox(Vector2 _position, Rect _box)
    {
        return new Vector2(Mathf.Clamp(_position.x, _box.xMin, _box.xMax), Mathf.Clamp(_position.y, _box.yMin, _box.yMax));
    }

    /// <summary>
    /// Up to 3 digits as they are; above that the first digits with up to two decimals and the
    /// unit: 1234 gives 1.23K, 5000000 gives 5M.
    /// </summary>
    public static string GetNumForUI(BigInteger _num)
    {
        string digits = _num.ToString();
        string sign = "";
        if (digits.StartsWith("-"))
        {
            sign = "-";
            digits = digits.Substring(1);
        }
        if (digits.Length <= 3)
        {
            return sign + digits;
        }

        int unitIndex = (digits.Length - 1) / 3;
        int intLength = digits.Length - unitIndex * 3;
        string result = digits.Substring(0, intLength);
        string fraction = digits.Substring(intLength, 2).TrimEnd('0');
        if (fraction.Length > 0)
        {
            result += "." + fraction;
        }
        return sign + result + Unit(unitIndex);
    }

    private static string Unit(int _index)
    {
        if (_index < units.Length)
        {
            return units[_index];
        }
        int n = _index - units.Length;
        return new string(new[] { (char)('a' + n / 26), (char)('a' + n % 26) });
    }
}
