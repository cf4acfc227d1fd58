using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace QPlusLib
{
    /// <summary>
    /// Small numeric helpers of the calculation code. Arrays made by newDouble keep one column
    /// more than elements, because each element writes its outlet into the next column.
    /// </summary>
    public static class Q_Math
    {
        public static double MathPow(double x, double y)
        {
            return Math.Pow(x, y);
        }

        /// <summary>Natural logarithm.</summary>
        public static double log(double x)
        {
            return Math.Log(x);
        }

        public static double[,] newDouble(int rows, int columns)
        {
            return new double[rows, columns + 1];
        }

        public static double doubleParse(string s)
        {
            return Q_Conversion.doubleParse(s);
        }

        /// <summary>Sum of one row over all its columns.</summary>
        public static double SumArray(double[,] array, int row)
        {
            double sum = 0;
            for (int c = 0; c < array.GetLength(1); c++)
            {
                sum += array[row, c];
            }
            return sum;
        }

        /// <summary>Mean of the first count columns of one row.</summary>
        public static double Mean(double[,] array, int row, int count)
        {
            double sum = 0;
            for (int c = 0; c < count; c++)
            {
                sum += array[row, c];
            }
            return sum / count;
        }

        public static string printArray(double[,] array, int rows, int columns)
        {
            StringBuilder sb = new StringBuilder();
            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < columns; c++)
                {
                    sb.Append(array[r, c]).Append('\t');
                }
                sb.AppendLine();
            }
            return sb.ToString();
        }

        public static string printArray(double[] array)
        {
            return string.Join("\t", array);
        }

        /// <summary>"name = value" for each public field and property of obj.</summary>
        public static IEnumerable<string> PrintProperties(object obj)
        {
            List<string> lines = new List<string>();
            Type type = obj.GetType();
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                lines.Add(field.Name + " = " + field.GetValue(obj));
            }
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.GetIndexParameters().Length == 0)
                {
                    lines.Add(property.Name + " = " + property.GetValue(obj, null));
                }
            }
            return lines;
        }
    }
}
