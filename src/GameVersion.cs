using Mimenia.SDK; 
using System;
using UnityEngine;

/// <summary> Game version </summary>
[Serializable]
public struct GameVersion
{
  /// <summary> major version </summary>
  public int Major;
  /// <summary> minor version </summary>
  public int Minor;

  /// <summary> Create with constants </summary>
  public GameVersion(int _major, int _minor)
  {
    Major = _major;
    Minor = _minor;
  }
  /// <summary> Create with string presentation </summary>
  public GameVersion(string _line)
  {
    var _data = _line.Split(new[] { '.', ',' });
    Major = int.Parse(_data.Get(0, "1"));
    Minor = int.Parse(_data.Get(1, "0"));
  }

  private static GameVersion _current;
  /// <summary> Get version of current game </summary>
  public static GameVersion Current
  {
    get
    {
      if (!_current.IsDefined())
      {
        _current = new GameVersion(CurrentBundle.version);
      }
      return _current;
    }
  }

  /// <summary> Defined? </summary>
  public bool IsDefined()
  {
    return (Major + Minor) > 0;
  }

  /// <summary> To string </summary>
  public override string ToString()
  {
    return string.Concat(Major, ".", Minor);
  }

  /// <summary> Is equal to float </summary>
  public static bool operator ==(GameVersion _ver, float _number)
  {
    var _fr = (float)_ver.Major + (_ver.Minor > 0
      ? (float)_ver.Minor / Mathf.Pow(10f, Mathf.Floor(Mathf.Log10((float)_ver.Minor) + 1f))
      : 0f);
    return Math.Abs(_fr - _number) < 0.001;
  }
  /// <summary> Is not equal to float </summary>
  public static bool operator !=(GameVersion _ver, float _number)
  {
    return !(_ver == _number);
  }

  /// <summary> Patch Unity warning </summary>
  public override bool Equals(object obj)
  {
    if (obj is GameVersion)
    {
      return (this == (GameVersion)obj);
    }
    return base.Equals(obj);
  }
  /// <summary> Patch Unity warning </summary>
  public override int GetHashCode()
  {
    return base.GetHashCode();
  }

  /// <summary> Comparing operator </summary>
  public static bool operator ==(GameVersion _lhs, GameVersion _rhs)
  {
    return ((_lhs.Major == _rhs.Major) && (_lhs.Minor == _rhs.Minor));
  }
  /// <summary> Comparing operator </summary>
  public static bool operator !=(GameVersion _lhs, GameVersion _rhs)
  {
    return !(_lhs == _rhs);
  }

  /// <summary> Comparing operator </summary>
  public static bool operator >=(GameVersion _lhs, GameVersion _rhs)
  {
    return ((_lhs > _rhs) || (_lhs == _rhs));
  }
  /// <summary> Comparing operator </summary>
  public static bool operator <=(GameVersion _lhs, GameVersion _rhs)
  {
    return ((_lhs < _rhs) || (_lhs == _rhs));
  }

  /// <summary> Comparing operator </summary>
  public static bool operator >(GameVersion _lhs, GameVersion _rhs)
  {
    return ((_rhs.Major == _lhs.Major) && (_lhs.Minor > _rhs.Minor)) || (_lhs.Major > _rhs.Major);
  }
  /// <summary> Comparing operator </summary>
  public static bool operator <(GameVersion _lhs, GameVersion _rhs)
  {
    return _rhs > _lhs;
  }
}
