/*
 * Keeps shared name constants and Animator hashes that are computed once, so callers pass
 * precomputed ints instead of hashing strings on every animator call.
 */
using UnityEngine;

public static class Hash
{
	/// <summary>
	/// Plain string keys, unlike the hashes below; the "SFX" and "Music" categories sit next to the
	/// particle pool name.
	/// </summary>
	public const string poolParticles = "particles";
	public const string sfxCategory = "SFX";
	public const string musicCategory = "Music";

	/// <summary>
	/// Each hash is computed once, when the class is first used, and is reused after that.
	/// </summary>
	public static readonly int idMove = Animator.StringToHash("Move");
	public static readonly int idDead = Animator.StringToHash("Dead");

	public static readonly int idAttack = Animator.StringToHash("Attack");
	public static readonly int idIdle = Animator.StringToHash("Idle");
	public static readonly int idHello = Animator.StringToHash("Hello");
	public static readonly int idIdle1 = Animator.StringToHash("Idle1");
	public static readonly int idIdle2 = Animator.StringToHash("Idle2");
	public static readonly int idIdle3 = Animator.StringToHash("Idle3");
	public static readonly int idSpeed = Animator.StringToHash("Speed");

	public static readonly int stay_hello = Animator.StringToHash("stay_hello");
	public static readonly int stay_wait = Animator.StringToHash("stay_wait");
	public static readonly int stay_2 = Animator.StringToHash("stay_2");
	public static readonly int stay_3 = Animator.StringToHash("stay_3");
	public static readonly int stay_joy = Animator.StringToHash("stay_joy");
	public static readonly int walk = Animator.StringToHash("walk");
	/// <summary>
	/// Hashes the same string as idHello, so the two fields hold equal values and either can be
	/// used.
	/// </summary>
	public static readonly int Hello = Animator.StringToHash("Hello");
	public static readonly int random = Animator.StringToHash("random");

}
