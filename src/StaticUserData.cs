/*
 * Process-wide static scores and a rotation value, all starting at zero.
 */
using UnityEngine;

public static class  StaticUserData{
	

	public static int best_score_classic = 0;
    public static int best_score_barkbeetle = 0;
	public static int best_score_total = 0;

	public static int rotation = 0;
    public static int score = 0;
}
