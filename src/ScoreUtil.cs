/*
 * Factorial returns 1 for n of 0 or less. TriangleNumber(4) gives 4*5/2 = 10.
 */
using UnityEngine;

public static class ScoreUtil {
    public static int Factorial(int n) {
        int value = 1;
        for (int i = n; i > 0; i--) {
            value *= i;
        }
        return value;
    }

    public static int TriangleNumber(int n) {
        return n * (n + 1)/2;
    }
}
