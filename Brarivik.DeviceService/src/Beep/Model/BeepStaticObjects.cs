/*
 * Data shapes for the Beep backup: BeepKonfig is the serializable backup made of records, each
 * record holding a UID and one Base64 string per instance, and BeepKonfigDescription describes
 * which UID to read and how many instances. BeepInputData and StaticDataReference are plain
 * property holders.
 */
using System;
using System.Collections.Generic;
using Brarivik.DeviceService.Beep.Helpers;
using Brarivik.DeviceService.Base.Model;

namespace Brarivik.DeviceService.Beep.Model
{
    public class BeepKonfig
    {
        public List<BeepKonfigRecord> Objects { get; set; } = new List<BeepKonfigRecord>();
    }

    public class BeepKonfigRecord
    {
        /// <summary>
        /// Index i holds instance i of the object, as Base64 text; the list starts empty rather
        /// than null.
        /// </summary>
        public List<String> Data { get; set; } = new List<string>();

        public UInt16 UID { get; set; }
    }


    public class BeepInputData
    {
        public Int32 BeepInfoRouter { get; set; }

        public Int32 BeepInfoGateway { get; set; }
    }

    public class StaticDataReference
    {
        public Boolean MasterFunction { get; set; }
    }

    public class BeepKonfigDescription
    {
        public BeepKonfigDescription(String name,ushort uid,ushort instances,int size)
        {
            Name = name;
            UID = uid;
            Instances = instances;
            Size = size;
            // ProxyId is built once here from UID and instance 0; setting UID later does not
            // update it.
            ProxyId = ObjectHelper.CreateUIDInstance(UID, 0);
        }

        public String Name { get; set; }
        public String ProxyId { get; set; }
        public ushort UID { get; set; }

        public ushort Instances { get; set; }

        public int Size { get; set; }


    }

}
