using System;
using System.Collections.Generic;
using System.Linq;

namespace DBUtility.PhoneInterface
{
    public class PhoneInterfaceManger
    {
        private static object objs = new object();
        public static Dictionary<string, object> operClassesDict = new Dictionary<string, object>();
        public static BasePhoneInterface getPhoneInterfaceVersion(string Version)
        {
            bool cached;
            lock (objs)
            {
                cached = operClassesDict.Keys.Contains(Version);
            }
            if (!cached)
            {
                System.Reflection.Assembly v = System.Reflection.Assembly.GetExecutingAssembly();
                // The version string is appended to this namespace, so it must be the exact type
                // name in this assembly; an unknown name or a type not derived from
                // BasePhoneInterface yields null.
                var obj = v.CreateInstance("DBUtility.PhoneInterface." + Version) as BasePhoneInterface;
                lock (objs)
                {
                    // Checked again under the lock so two first calls for one version add only one
                    // entry.
                    if (!operClassesDict.Keys.Contains(Version))
                    {
                        operClassesDict.Add(Version, obj);
                    }
                }
                // Returns this call's instance even if another thread cached a different one
                // first.
                return obj as BasePhoneInterface;
            }
            else
            {
                object AA = null;
                lock (objs)
                {
                    operClassesDict.TryGetValue(Version, out AA);
                }
                return AA as BasePhoneInterface;
            }
        }
    }
}
