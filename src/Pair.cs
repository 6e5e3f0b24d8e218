using System;
using UnityEngine;
using Object = UnityEngine.Object;


/// <summary> Base of all pairs </summary>
public class _Pair
{
}

/// <summary> Any pair of fields </summary>
[Serializable]
public class Pair<T> : _Pair
{
  /// <summary> First field </summary>
  public T Left;
  /// <summary> Second field </summary>
  public T Right;

  /// <summary> Constructor </summary>
  public Pair(T _left, T _right)
  {
    // Values are stored as given. For a reference-type T, the pair shares the caller's objects.
    Left = _left;
    Right = _right;
  }
}

/// <summary> Any pair of fields </summary>
[Serializable]
public class FloatPair : _Pair
{
  /// <summary> First field </summary>
  public float Left;
  /// <summary> Second field </summary>
  public float Right;

  /// <summary> Constructor </summary>
  public FloatPair(float _left, float _right)
  {
    // Same shape as Pair<float>, but as a separate non-generic type.
    Left = _left;
    Right = _right;
  }
}

/// <summary> Any pair of fields </summary>
[Serializable]
public class IntPair : _Pair
{
  /// <summary> First field </summary>
  public int Left;
  /// <summary> Second field </summary>
  public int Right;

  /// <summary> Constructor </summary>
  public IntPair(int _left, int _right)
  {
    // Same shape as Pair<int>, but as a separate non-generic type.
    Left = _left;
    Right = _right;
  }
}
