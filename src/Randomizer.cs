/*
 * Random helpers: a shuffled integer range built with System.Random, and single value picks
 * through UnityEngine.Random.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public static class Randomizer{

	private static System.Random rand = new System.Random();
	
	public static int[] CreateRandomOrder(int begin,int end){
		int n = Math.Abs(end - begin);
		int[] order = new int[n];
		int i = 0,j = 0;
		// Fills order with begin to end-1; for example, begin 3 and end 6 give {3,4,5} before the
		// shuffle.
		for ( i = begin , j= 0 ; i < end; i++, j++){
			order.SetValue(i,j);
		}
		for ( i = 0 ; i < n; i++ ){
			Swap( ref order[i], ref order[rand.Next(0,n)] );
		}
		return order;
	}
	
	public static int GetRandValue(int begin,int end){
		return UnityEngine.Random.Range(begin,end);
	}
	
	public static float GetRandValue(float begin,float end){
		return UnityEngine.Random.Range(begin,end);
	}
	
	public static int GetRandOneMinusOne(){
		float res = UnityEngine.Random.Range(-1f,1f);
		// A roll of exactly 0 returns -1.
		return res > 0? 1: -1;
	}
	
	public static void Swap(ref int i,ref int j){
		if (i == j){
			return;
		}
		// Swaps by sum and difference. The earlier equality check also covers both refs naming the
		// same element.
		i = i+j;
		j = i-j;
		i = i-j; 
	}
	
	public static T GetRandomElement<T>(this IList<T> list) {
		T n = default(T);
		if (list.Count > 0){
			// Range's int overload excludes its upper bound, so the index stays below Count.
			n = list[GetRandValue(0,list.Count)];
		}
		return n;
	}
}
