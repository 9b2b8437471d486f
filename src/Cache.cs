/*
 * Keeps process-wide, in-memory records of items already seen so repeated work can be skipped,
 * along with shared tables and bags for city codes, scripts and monitor tasks. Each "already"
 * dictionary maps a group key to a list of seen strings, and a Check method and an Add method work
 * as a pair on one dictionary. A Check call on an unknown key registers an empty list and returns
 * false. The matching Add only appends when the key is present, so it must come after a Check for
 * that key. The dictionaries are concurrent, but each List is not thread safe, so every read or
 * write locks that list instance.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace SELVOLIN.Utli
{
    public class Cache
    {
        /// <summary>
        /// Seen source URLs, grouped by site name and used by CheckExist and AddAlready.
        /// </summary>
        public static ConcurrentDictionary<string, List<string>> already = new ConcurrentDictionary<string, List<string>> ();
        /// <summary>
        /// Separate from already, so an item can be seen for insertion and for update
        /// independently.
        /// </summary>
        public static ConcurrentDictionary<string, List<string>> Updatealready = new ConcurrentDictionary<string, List<string>> ();
        /// <summary>
        /// Keyed by the municipality number in string form, so 310 becomes "310".
        /// </summary>
        public static ConcurrentDictionary<string, List<string>> PhoneAlready = new ConcurrentDictionary<string, List<string>> ();
        public static ConcurrentDictionary<string, List<string>> NewHouseAlready = new ConcurrentDictionary<string, List<string>> ();
        public static ConcurrentDictionary<string, List<string>> LPAlready = new ConcurrentDictionary<string, List<string>> ();
        public static readonly ConcurrentDictionary<int, string> QuXianReplace = new ConcurrentDictionary<int, string> ();

        public static readonly ConcurrentDictionary<int, Dictionary<string,int>> PQReplace = new ConcurrentDictionary<int, Dictionary<string,int>> ();

       public static ConcurrentBag<CommonCityCode> _commonCityCode = new ConcurrentBag<CommonCityCode>();
       public static ConcurrentBag<CaijiCode> _CaijiCode = new ConcurrentBag<CaijiCode>();
       public static ConcurrentBag<string> _commonJs = new ConcurrentBag<string> ();
       public static readonly ConcurrentBag<string> _monitorTask = new ConcurrentBag<string>();
       public static List<string> DaiLi= new List<string>();
       public static object locker=new object();
        public static string isSendMsg = "1"; 

        public class CommonCityCode
        {
            public string ScriptGuid { get; set; }
            public string CityName { get; set; }
            public int CityId { get; set; }
            public string CityCode { get; set; }
            public int? AreaId { get; set; }
            public string AreaName { get; set; }
            public string AreaCode { get; set; }
            public int? DanId { get; set; }
            public string DanName { get; set; }
            public string DanCode { get; set; }
        }

        public class CaijiCode
        {           
            public int id { get; set; }
            public int? ef_city { get; set; }
            public string ef_fromUrl { get; set; }
            public DateTime? ef_date { get; set; }
            public string ef_fromAddress { get; set; }
            public DateTime? ef_cj_date { get; set; }
            public bool ef_isrefresh { get; set; }
        }

        public class ef_PQ
        {           
            public int id { get; set; }            
            public string ef_pqName { get; set; }
        }

        /// <summary>
        /// Returns false and registers an empty list for an unseen Source; AddAlreadyNewHouse must
        /// be called afterwards to record the link.
        /// </summary>
        public static bool CheckNewHouseExist(string Source ,string Sourcelink)
        {
            if (NewHouseAlready.Keys.Contains(Source))
            {
                lock (NewHouseAlready[Source]) return NewHouseAlready[Source].Contains(Sourcelink);
            }
            else
            {
                NewHouseAlready.TryAdd(Source, new List<string>());
                return false;
            }
        }
        /// <summary>
        /// Does nothing if Source was never passed to CheckNewHouseExist, because no list exists
        /// for it yet.
        /// </summary>
        public static void AddAlreadyNewHouse(string Source,string Sourcelink)
        {
            if (NewHouseAlready.Keys.Contains(Source))
            {
                lock (NewHouseAlready[Source]) NewHouseAlready[Source].Add(Sourcelink);
            }
        }
        public static bool CheckPhoneExist(int municipality, string Phone)
        {
            if (PhoneAlready.Keys.Contains(municipality.ToString()))
            {
                // The number is converted to a string on each access, so the same municipality
                // always reaches the same key.
                lock (PhoneAlready[municipality.ToString()]) return PhoneAlready[municipality.ToString()].Contains(Phone);
            }
            else
            {
                PhoneAlready.TryAdd(municipality.ToString(), new List<string>());
                return false;
            }
        }
        public static void AddAlreadyPhone(int municipality, string Phone)
        {
            if (PhoneAlready.Keys.Contains(municipality.ToString()))
            {
                lock (PhoneAlready[municipality.ToString()]) PhoneAlready[municipality.ToString()].Add(Phone);
            }
        }

        /// <summary>
        /// Unlike the other checks, a first-time key records the ID at once; the first call for
        /// site "a" with ID 5 returns false and stores "5", and a second identical call returns
        /// true.
        /// </summary>
        public static bool CheckLPExist(string LpLywz, long LpWebID)
        {
            if (LPAlready.Keys.Contains(LpLywz))
            {
                lock (LPAlready[LpLywz]) return LPAlready[LpLywz].Contains(LpWebID.ToString());
            }
            else
            {
                // If another thread adds the key first, TryAdd keeps that thread's list and the
                // ID is added to it instead.
                if (!LPAlready.TryAdd(LpLywz, new List<string> { LpWebID.ToString() })) AddAlreadyLP(LpLywz, LpWebID);
                return false;
            }
        }
        /// <summary>
        /// Stores the ID as its decimal string, the form CheckLPExist searches for, and skips keys
        /// that have no list yet.
        /// </summary>
        public static void AddAlreadyLP(string LpLywz, long LpWebID)
        {
            if (LPAlready.Keys.Contains(LpLywz))
            {
                lock (LPAlready[LpLywz]) LPAlready[LpLywz].Add(LpWebID.ToString());
            }
        }




        /// <summary>
        /// 检查当前是否存在
        /// </summary>
        /// <returns>存在返回true 不存在返回false</returns>
        public static bool CheckExist(string webname, string fromurl)
        {
            if (already.Keys.Contains(webname))
            {
                // Locking the list itself keeps Contains from running while another thread's Add
                // is changing it.
                lock (already[webname]) return already[webname].Contains(fromurl);
            }
            else
            {
                already.TryAdd(webname, new List<string>());
                return false;
            }
        }

        /// <summary>
        /// Silently skips when CheckExist has not yet created the list for webname.
        /// </summary>
        public static void AddAlready(string webname, string fromurl)
        {
            if (already.Keys.Contains(webname))
            {
                lock (already[webname]) already[webname].Add(fromurl);
            }
        }

        /// <summary>
        /// Follows the same rule as AddAlready: CheckUpdateExist must first create the key.
        /// </summary>
        public static void AddUpdateAlready(string webname, string fromurl)
        {
            if (Updatealready.Keys.Contains(webname))
            {
                lock (Updatealready[webname]) Updatealready[webname].Add(fromurl);
            }
        }

        public static bool CheckUpdateExist(string webname, string fromurl)
        {
            if (Updatealready.Keys.Contains(webname))
            {
                lock (Updatealready[webname]) return Updatealready[webname].Contains(fromurl);
            }
            else
            {
                Updatealready.TryAdd(webname, new List<string>());
                return false;
            }
        }

        /// <summary>
        /// TryTake removes an arbitrary item from the bag rather than a chosen task, and does
        /// nothing when the bag is empty.
        /// </summary>
        public static void RemoveMonitor()
        {
            _monitorTask.TryTake(out _);
        }

    }
}
