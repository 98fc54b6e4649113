/*
 * Static name and number of the current student, set by LoadCSV and read by GameController.
 */
using UnityEngine;

public class StudentInfo
{
    public static string Name = "";
    public static string Num = "";
}
