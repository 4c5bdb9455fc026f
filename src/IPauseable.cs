/*
 * Declares two parameterless methods, Pause and UnPause, that implementing classes must provide.
 */
using UnityEngine;

public interface IPauseable
{
	void Pause();
	void UnPause();
}
