/*
 * Sound effect identifiers; Size comes last, so it equals the number of effects.
 */
using UnityEngine;

public enum SFXID
{
	SfxCamoPoof,
	SfxUnwrapPoof,
	SfxClickImproper,
	SfxClickProper,
	SfxGoldenClickProper,
	SfxClickMiss,
	SfxConsumeImproper,
	SfxConsumeProper,
	Size
}
