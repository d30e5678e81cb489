/*
 * Holds a mutable X and Y pair; the parameterless constructor leaves both zero.
 */
namespace App2
{
public class Point
{

public Point() {}

public Point(double x, double y) { X=x; Y=y; }
double x; double y;
public double X { get { return x; } set { x=value; } }
public double Y { get { return y; } set { y=value; } }
}
}
