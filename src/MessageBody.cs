/*
 * Serializable holder of integer fields; test2 to test4 default to 1, 2 and 3.
 */
using System;

[Serializable]
public class MessageBody
{
	public int test1;
	public int[] test;
	public int test2 = 1;
	public int test3 = 2;
	public int test4 = 3;
}
