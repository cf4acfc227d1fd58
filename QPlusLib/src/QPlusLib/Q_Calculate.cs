/*
 * Carries the state shared by this partial calculation class: public inputs for flow, feed ion
 * composition, calcium carbonate, feed water and two uncharged-species sets, plus private flags
 * and message strings and a public error flag. Two helpers support the rest: a generic deep copy
 * and extraction of a matrix's last column.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;

namespace QPlusLib
{
    public partial class Q_Calculate
    {
        private readonly bool _isAdmin;
        public _Flow Flow;
        public _Ioncomposition Feed;
        public CalciumCarbonate CaCO3;
        public FeedWater FW;
        public _Uncharged Uncharged;
        public _Uncharged UnchargedSecondary;

        private readonly bool _step멈춤;
        private readonly bool _이터레이션중감멈춤;
        private string _loop500;
        private readonly string _sameloop10;
        private string _Proposed_error01;
        private string _Proposed_error02;
        private string _Proposed_error03;
        private string _Proposed_error04;
        private string _Proposed_error05;
        private string _Proposed_error06;
        private string _Proposed_error07;
        private string _Insufficient_error01;
        private string _Insufficient_error02;
        private string _Insufficient_error03;
        private string _Insufficient_error04;
        private string _Insufficient_error05;
        private string _Insufficient_error06;
        private string _Insufficient_error07;
        private string _moreInformationFlowinformation;
        private string _moreInformationWatersource;
        private string _moreInformationProductinformation;
        private string _moreInformationWatertype;
        private string _moreInformation;
        private readonly bool _recirculationStepWait;
        public bool _IsCalculateError;

        /// <summary>
        /// Copies by serializing to JSON and back, so the result holds only what Json.NET writes
        /// and reads; a null argument comes back as the type's default.
        /// </summary>
        public static T DeepCopy<T>(T other)
        {
            using (var stream = new MemoryStream())
            {
                string json = JsonConvert.SerializeObject(other);
                return JsonConvert.DeserializeObject<T>(json);
            }
        }

        /// <summary>
        /// Takes each row's final column, so {{1,2,3},{4,5,6}} yields {3,6}; a matrix with rows but
        /// no columns throws IndexOutOfRangeException.
        /// </summary>
        public double[] getArrayEnds(double[,] numArray)
        {
            List<double> ends = new List<double>();
            for (int i = 0; i < numArray.GetLength(0); i++)
            {
                ends.Add(numArray[i, numArray.GetLength(1) - 1]);
            }
            return ends.ToArray();
        }
    }
}
