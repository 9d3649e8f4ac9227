/*
 * Fetches product model lists, per-model adaptation and firmware records, a platform
 * name-to-address map and app update details from server endpoints. Each public method fills one
 * of the nested request structs, copies its public fields by reflection into a
 * NameValueCollection, posts it with WebClient.UploadValues to one of the static URLs, and turns
 * the UTF-8 reply into the matching root class with Json.NET. A reply is used only when its code
 * is 200. Otherwise, or on any exception, the method returns null, an empty dictionary or false,
 * or leaves its out parameters as empty strings. The static constructor sets the URLs before first
 * use, and RenewI assigns RenewUrl again before it posts.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Reflection;
using System.Text;

namespace Administration.helper
{
    /// <summary>
    /// Nested types come in two kinds: request structs, whose field names become the form keys, and
    /// response classes, whose property names Json.NET matches to the JSON keys. Renaming a member
    /// of either kind changes what is sent or what gets filled.
    /// </summary>
    public class PostRequest
    {
        /// <summary>
        /// GetModelInfo, GetModelFirmware and GetModelFirmwareList all read this. Because the field
        /// is public and writable, each call posts to whatever value it holds at that moment.
        /// </summary>
        public static String GetAnnexUrl;
        /// <summary>
        /// GetModelList reads this.
        /// </summary>
        public static String GetModelLisUrl;
        /// <summary>
        /// Renew and RenewI both read this. RenewI also overwrites it.
        /// </summary>
        public static String RenewUrl;
        /// <summary>
        /// GetWebsiteConfig reads this.
        /// </summary>
        public static String GetPlatformListUrl;
        public static String getPrinterCode;
        public static String modelMappingFind;
        public static String getCurrenTime;

        /// <summary>
        /// The runtime runs this before the first use of any static member, so every URL holds the
        /// value returned by StringEncryptUtilities.ConvertToString before any method posts.
        /// </summary>
        static PostRequest()
        {
            //获取适配软件
            GetAnnexUrl = StringEncryptUtilities.ConvertToString("34;41;53;49;57;b;75;5f;6c;63;6c;6f;53;60;70;60;34;44;49;5f;6c;64;4a;49;4a;53;49;42;4a;6c;48;5f;6c;76;44;76;4a;5b;5a;60;6f;5b;5b;5a;60;5f;5c;63;60;6f;5b;5c;5b;59;4c;5c;4f;53;41;5f;4f;60;49;59;4f;5b;4f;5f;5f;5b;5");
            //获取产品型号列表
            GetModelLisUrl = StringEncryptUtilities.ConvertToString("34;41;53;45;b;75;5f;6c;63;6c;6f;53;60;70;60;34;44;49;5f;6c;64;4a;49;4a;53;49;42;4a;6c;48;5f;6c;76;44;76;4a;5b;5a;60;6f;5b;5b;5a;60;5f;5c;63;60;6f;5b;5c;5b;59;4c;5c;4f;53;41;5f;4f;60;49;59;4f;5b;4f;5f;5c;4d;5e;5b;4c;5b;6f;61;b");
            //获取最新版本更新地址
            RenewUrl = StringEncryptUtilities.ConvertToString("34;41;53;53;b;75;5f;6c;63;6c;6f;53;60;70;60;34;44;49;5f;6c;64;4a;49;4a;53;49;42;4a;6c;48;5f;6c;76;44;76;4a;5b;5a;60;6f;5b;5b;5a;60;5f;5c;63;60;6f;5b;5c;5b;59;4c;5c;4f;53;41;5f;4f;60;49;59;4f;5b;4f;5f;51;4f;5b;5e;5d;53;b");
            //获取所有平台
            GetPlatformListUrl = StringEncryptUtilities.ConvertToString("34;41;53;56;b;75;5f;6c;63;6c;6f;53;60;70;60;34;44;49;5f;6c;64;4a;49;4a;53;49;42;4a;6c;48;5f;6c;76;44;76;4a;5b;5a;60;6f;5b;5b;5a;60;5f;5c;63;60;6f;5b;5c;5b;59;4c;5c;4f;53;41;5f;4f;60;49;59;4f;5b;4f;5f;4e;53;41;5e;5");
            //获取包含类型打印机分类
            getPrinterCode = StringEncryptUtilities.ConvertToString("34;41;53;59;b;75;5f;6c;63;6c;6f;53;60;70;60;34;44;49;5f;6c;64;4a;49;4a;53;49;42;4a;6c;48;5f;6c;76;44;76;4a;5b;5a;60;6f;5b;5b;5a;60;5f;5c;63;60;6f;5b;5c;5b;59;4c;5c;4f;53;41;5f;4f;60;49;59;4f;5b;4f;5f;51;52;4f;4d;57;53;49;5");
            //获取迭代地址映射表
            modelMappingFind = StringEncryptUtilities.ConvertToString("34;41;53;5b;b;75;5f;6c;63;6c;6f;53;60;70;60;34;44;49;5f;6c;64;4a;49;4a;53;49;42;4a;6c;48;5f;6c;76;44;76;4a;5b;5a;60;6f;5b;5b;5a;60;5f;5c;63;60;6f;5b;5c;5b;59;4c;5c;4f;53;41;5f;4f;60;49;59;4f;5b;4f;5f;52;5b;5a;5d;51;5");
            //获取机器当前时间
            getCurrenTime = StringEncryptUtilities.ConvertToString("34;41;53;63;b;75;5f;6c;63;6c;6f;53;60;70;60;34;44;49;5f;6c;64;4a;49;4a;53;49;42;4a;6c;48;5f;6c;76;44;76;4a;5b;5a;60;6f;5b;5b;5a;60;5f;5c;63;60;6f;5b;5c;5b;59;4c;5c;4f;53;41;5f;4f;60;49;59;4f;5b;4f;5f;52;5f;5a;4d;50;4f;b");
        }

        /// <summary>
        /// Every field is sent, because the reflection loop calls ToString on each value. A field
        /// left null throws NullReferenceException inside the caller's try, and that caller then
        /// returns null. Callers therefore set unused fields to "" rather than leaving them unset.
        /// </summary>
        public struct GetAnnex
        {
            public String product_name;//产品型号
            /// <summary>
            /// GetModelInfo fills this from one ConvertToString argument, and GetModelFirmware and
            /// GetModelFirmwareList from another, so the same endpoint is asked for different kinds
            /// of record.
            /// </summary>
            public String cn_name;// cn、en  默认cn
            public String system_name;//操作系统名称
            public String brand_name;//品牌
            public String version;//版本
        }

        /// <summary>
        /// GetModelList sends this with brand_name set to "".
        /// </summary>
        public struct GetModelLis
        {
            public String brand_name;//品牌  非必填
        }

        public struct GetPlatformList
        {
            /// <summary>
            /// GetWebsiteConfig copies its language argument straight into this field.
            /// </summary>
            public string type;  //cn-中文 en-英文
        }

        /// <summary>
        /// Reply envelope for GetModelLisUrl. Only code and the product_name of each data entry are
        /// read.
        /// </summary>
        public class GetModelLisRoot
        {
            public int code { get; set; }
            public bool status { get; set; }
            public string msg { get; set; }
            /// <summary>
            /// If the reply has no data key, this stays null and the Count access in GetModelList
            /// throws, which turns the result into null.
            /// </summary>
            public List<ModelData> data { get; set; }
        }

        /// <summary>
        /// GetModelList reads only product_name from each entry.
        /// </summary>
        public class ModelData
        {
            public int id { get; set; }
            public string product_name { get; set; }//型号名称
            public string brand_name { get; set; }//品牌名称

        }

        /// <summary>
        /// Reply envelope for GetAnnexUrl, shared by the three methods that post there.
        /// </summary>
        public class GetAnnexRoot
        {
            public int code { get; set; }
            public bool status { get; set; }
            public string msg { get; set; }
            public List<Data> data { get; set; }
        }

        /// <summary>
        /// Here status is declared as a string, while GetModelLisRoot and GetAnnexRoot declare it
        /// bool, so each envelope fits its own endpoint's reply.
        /// </summary>
        public class GetCurrentTime
        {
            public int code { get; set; }
            public string status { get; set; }
            public string msg { get; set; }
            public GetCurrentTimeItem data { get; set; }
        }
        public class GetCurrentTimeItem
        {
            public string time { get; set; }
        }

        /// <summary>
        /// Request shape holding six string fields. Its counterpart reply type is RevDownloadRoot.
        /// </summary>
        public struct RevDownload
        {
            public string firm_printer_v;
            public string model_sn;
            public string model_code;
            public string rev_type;
            public string app_printer_v;
            public string tool_version;
        }

        /// <summary>
        /// As in UpdateDataI, is_force is held as text rather than as a bool.
        /// </summary>
        public class RevDownloadData
        {
            public string firm_printer_v { get; set; }
            public string refresh_point_msg { get; set; }
            public string is_force { get; set; }
            public string file_url { get; set; }
            public string third_version { get; set; }
        }

        /// <summary>
        /// Envelope whose data is a single object, not a list.
        /// </summary>
        public class RevDownloadRoot
        {
            public int code { get; set; }
            public string status { get; set; }
            public string msg { get; set; }
            public RevDownloadData data { get; set; }
        }

        public struct ModelMappingFind
        {
            public string model_name;
            public string model_code;
        }

        /// <summary>
        /// update_type is an int, so the JSON value must convert to an integer.
        /// </summary>
        public class ModelMappingData
        {
            public string model_code { get; set; }
            public int update_type { get; set; }
        }

        public class ModelMappingRoot
        {
            public int code { get; set; }
            public string status { get; set; }
            public string msg { get; set; }
            public ModelMappingData data { get; set; }
        }

        /// <summary>
        /// Renew posts this single field as the form key "name".
        /// </summary>
        public struct Update
        {
            public String name;
        }

        /// <summary>
        /// RenewI posts all four fields, with version sent as "".
        /// </summary>
        public struct UpdateI
        {
            public String language;
            public String app_type;
            public String app_package_name;//更新名称
            public String version;//版本号
        }

        /// <summary>
        /// One adaptation or firmware record per product, with three variants (cn, en and silent).
        /// Each variant carries an annex name, size, version and URL, all as strings.
        /// </summary>
        public class Data
        {
            public string cn_desc { get; set; } //中文描述
            public string en_desc { get; set; }
            public string brand_name { get; set; }
            public string product_name { get; set; }
            public string system_name { get; set; }
            public string cn_annex_name { get; set; }
            public string cn_size { get; set; }
            public string cn_version { get; set; }
            public string cn_annex_url { get; set; }
            public string en_annex_name { get; set; }
            public string en_size { get; set; }
            public string en_version { get; set; }
            public string en_annex_url { get; set; }
            public string silent_annex_name { get; set; }
            public string silent_size { get; set; }
            public string silent_version { get; set; }
            public string silent_annex_url { get; set; }
        }

        /// <summary>
        /// Renew's reply. Unlike the other envelopes, it uses message instead of msg and has no
        /// status property.
        /// </summary>
        public class UpdateRoot
        {
            public int code { get; set; }
            public String message { get; set; }
            public UpdateData data { get; set; }
        }

        public class UpdateData
        {
            public String version { get; set; }
            public String des { get; set; }
            public String address { get; set; }
        }

        /// <summary>
        /// RenewI's reply. Only code and data are read.
        /// </summary>
        public class UpdateRootI
        {
            public int code { get; set; }
            public String status { get; set; }
            public String msg { get; set; }
            public UpdateDataI data { get; set; }
        }

        /// <summary>
        /// RenewI passes is_force to bool.Parse, which accepts "true" or "false" in any letter
        /// case. Any other text, such as "1", throws FormatException.
        /// </summary>
        public class UpdateDataI
        {
            public String version { get; set; }
            public String refresh_point_msg { get; set; }
            public String file_url { get; set; }
            public String is_force { get; set; }
            public String md5 { get; set; }
        }

        /// <summary>
        /// One platform entry. GetWebsiteConfig keys its result by name and stores address as the
        /// value.
        /// </summary>
        public class DataItem
        {
            public string name { get; set; }
            public string address { get; set; }
        }

        /// <summary>
        /// Envelope for GetPlatformListUrl, holding a list of DataItem.
        /// </summary>
        public class Root
        {
            public int code { get; set; }
            public string status { get; set; }
            public string msg { get; set; }
            public List<DataItem> data { get; set; }
        }

        /// <summary>
        /// Json.NET matches keys to these property names, so the JSON must use the same spellings,
        /// including brahcn_code and brahcn_category.
        /// </summary>
        public class City_info
        {
            public string brahcn_code { get; set; }
            public int branch_id { get; set; }
            public string branch_name { get; set; }
            public string brahcn_category { get; set; }
            public string branch_address { get; set; }
            public string branch_phone { get; set; }
            public string branch_operating { get; set; }

        }

        /// <summary>
        /// Envelope with statusCode as a string, and city_info in place of data.
        /// </summary>
        public class AfterSalesRoot
        {
            public string statusCode { get; set; }
            public string message { get; set; }
            public List<City_info> city_info { get; set; }

        }

        /// <summary>
        /// 获取产品型号
        /// </summary>
        /// <returns></returns>
        public static List<string> GetModelList()
        {
            // A network error, non-JSON reply, missing data list or null body all land in the
            // catch below. They are logged by message only, and the method returns null.
            try
            {
                GetModelLis args = new GetModelLis();
                args.brand_name = "";
                NameValueCollection nameValueCollection = new NameValueCollection();
                // Builds the form body from every public instance field of the struct, keyed by
                // field name.
                foreach (FieldInfo fieldInfo in args.GetType().GetFields())
                {
                    // GetValue boxes the struct field value. ToString then needs a non-null value,
                    // which is why brand_name is set to "" first.
                    nameValueCollection.Add(fieldInfo.Name, fieldInfo.GetValue(args).ToString());
                }
                using WebClient webClient = new WebClient();
                // The second argument is the HTTP method, taken from ConvertToString. UploadValues
                // sends the collection URL-encoded and returns the raw reply bytes.
                byte[] responseBytes = webClient.UploadValues(PostRequest.GetModelLisUrl, StringEncryptUtilities.ConvertToString("34;41;b;5b;5c;5c;60;5d;66;34;b;75;5f;6c;63;6c;6f;53;6e;68;5e;60;66;34;41;b"), nameValueCollection);
                string responseContent = Encoding.UTF8.GetString(responseBytes);
                // If the body is the JSON literal null, this yields null, and the code check
                // throws NullReferenceException, which is caught.
                GetModelLisRoot getModelLisRoot = JsonConvert.DeserializeObject<GetModelLisRoot>(responseContent);
                // Any code other than 200 skips to the final return null, without logging.
                if (getModelLisRoot.code == 200)
                {
                    List<string> modelList = new List<string>();
                    // Keeps server order and duplicates. For example, data [A, A, B] gives ["A",
                    // "A", "B"].
                    for (int i = 0; i < getModelLisRoot.data.Count; i++)
                    {
                        modelList.Add(getModelLisRoot.data[i].product_name);
                    }
                    return modelList;
                }
            }
            catch (Exception ex)
            {
                SimpleLog.Log(ex.Message);
            }
            // Null stands for every kind of failure, so callers must test for it before use.
            return null;
        }

        /// <summary>
        /// 获取产品型号适配信息
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, Data> GetModelInfo()
        {
            // Failures follow GetModelList: the exception message is logged and the method returns
            // null.
            try
            {
                GetAnnex args = new GetAnnex();
                args.product_name = "";
                // This cn_name value differs from the one GetModelFirmware and
                // GetModelFirmwareList send to the same URL.
                args.cn_name = StringEncryptUtilities.ConvertToString("34;41;66;50;63;60;6f;53;a");
                args.system_name = "";
                args.brand_name = "";
                args.version = "";
                NameValueCollection nameValueCollection = new NameValueCollection();
                foreach (FieldInfo fieldInfo in args.GetType().GetFields())
                {
                    nameValueCollection.Add(fieldInfo.Name, fieldInfo.GetValue(args).ToString());
                }
                using WebClient webClient = new WebClient();
                byte[] responseBytes = webClient.UploadValues(PostRequest.GetAnnexUrl, StringEncryptUtilities.ConvertToString("34;41;b;5b;5c;5c;60;5d;66;34;b;75;5f;6c;63;6c;6f;53;6e;68;5e;60;66;34;41;b"), nameValueCollection);
                string responseContent = Encoding.UTF8.GetString(responseBytes);
                GetAnnexRoot getAnnexRoot = JsonConvert.DeserializeObject<GetAnnexRoot>(responseContent);
                if (getAnnexRoot.code == 200)
                {
                    // Keyed by product_name, so later lookups by model name need an exact,
                    // case-sensitive match.
                    Dictionary<string, Data> models = new Dictionary<string, Data>();
                    for (int i = 0; i < getAnnexRoot.data.Count; i++)
                    {
                        // The first record for each product wins. For example, [A(v1), A(v2), B]
                        // gives {A: v1, B}. A record with a null product_name makes ContainsKey
                        // throw ArgumentNullException, so the whole result becomes null rather
                        // than skipping that entry.
                        if (!models.ContainsKey(getAnnexRoot.data[i].product_name))
                            models.Add(getAnnexRoot.data[i].product_name, getAnnexRoot.data[i]);
                    }
                    return models;
                }
            }
            catch (Exception ex)
            {
                SimpleLog.Log(ex.Message);
            }
            return null;

        }

        /// <summary>
        /// 换取对应型号固件
        /// </summary>
        /// <param name="ModelName"></param>
        /// <returns></returns>
        public static Data GetModelFirmware(String ModelName)
        {
            // Returns the first record the server sends for the given model, or null on failure.
            try
            {
                GetAnnex args = new GetAnnex();
                // A null ModelName makes the reflection loop throw, so the method returns null
                // without posting.
                args.product_name = ModelName;
                args.cn_name = StringEncryptUtilities.ConvertToString("34;41;66;50;63;60;6f;53;b;7b;60;5f;61;5f;b");
                args.system_name = "";
                args.brand_name = "";
                args.version = "";
                NameValueCollection nameValueCollection = new NameValueCollection();
                foreach (FieldInfo fieldInfo in args.GetType().GetFields())
                {
                    nameValueCollection.Add(fieldInfo.Name, fieldInfo.GetValue(args).ToString());
                }
                using WebClient webClient = new WebClient();
                byte[] responseBytes = webClient.UploadValues(PostRequest.GetAnnexUrl, StringEncryptUtilities.ConvertToString("34;41;b;5b;5c;5c;60;5d;66;34;b;75;5f;6c;63;6c;6f;53;6e;68;5e;60;66;34;41;b"), nameValueCollection);
                string responseContent = Encoding.UTF8.GetString(responseBytes);
                GetAnnexRoot getAnnexRoot = JsonConvert.DeserializeObject<GetAnnexRoot>(responseContent);
                if (getAnnexRoot.code == 200)
                {
                    // Only the first entry is taken, even if the server sends several. An empty
                    // data list throws ArgumentOutOfRangeException, which is caught and gives
                    // null.
                    return getAnnexRoot.data[0];
                }
            }
            catch (Exception ex)
            {
                SimpleLog.Log(ex.Message);
            }
            return null;
        }

        /// <summary>
        /// 换取所有型号固件
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, Data> GetModelFirmwareList()
        {
            // Same request as GetModelFirmware with product_name left empty. The dictionary is
            // built as in GetModelInfo.
            try
            {
                GetAnnex args = new GetAnnex();
                args.product_name = "";
                // Same cn_name value as GetModelFirmware, so this asks for the firmware records
                // rather than the ones GetModelInfo fetches.
                args.cn_name = StringEncryptUtilities.ConvertToString("34;41;66;50;63;60;6f;53;b;7b;60;5f;61;5f;b");
                args.system_name = "";
                args.brand_name = "";
                args.version = "";
                NameValueCollection nameValueCollection = new NameValueCollection();
                foreach (FieldInfo fieldInfo in args.GetType().GetFields())
                {
                    nameValueCollection.Add(fieldInfo.Name, fieldInfo.GetValue(args).ToString());
                }
                using WebClient webClient = new WebClient();
                byte[] responseBytes = webClient.UploadValues(PostRequest.GetAnnexUrl, StringEncryptUtilities.ConvertToString("34;41;b;5b;5c;5c;60;5d;66;34;b;75;5f;6c;63;6c;6f;53;6e;68;5e;60;66;34;41;b"), nameValueCollection);
                string responseContent = Encoding.UTF8.GetString(responseBytes);
                GetAnnexRoot getAnnexRoot = JsonConvert.DeserializeObject<GetAnnexRoot>(responseContent);
                if (getAnnexRoot.code == 200)
                {
                    Dictionary<string, Data> firmwares = new Dictionary<string, Data>();
                    for (int i = 0; i < getAnnexRoot.data.Count; i++)
                    {
                        // The first record per product_name is kept, and later duplicates are
                        // dropped.
                        if (!firmwares.ContainsKey(getAnnexRoot.data[i].product_name))
                            firmwares.Add(getAnnexRoot.data[i].product_name, getAnnexRoot.data[i]);
                    }
                    return firmwares;
                }
            }
            catch (Exception ex)
            {
                SimpleLog.Log(ex.Message);
            }
            return null;
        }

        /// <summary>
        /// 换取平台列表
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> GetWebsiteConfig(string language)
        {
            // Unlike the other list methods, a failure here ends in an empty dictionary rather
            // than null.
            try
            {
                GetPlatformList args = new GetPlatformList();
                // A null language makes ToString throw in the loop below, which gives the empty
                // result without any request being sent.
                args.type = language;
                NameValueCollection nameValueCollection = new NameValueCollection();
                foreach (FieldInfo fieldInfo in args.GetType().GetFields())
                {
                    nameValueCollection.Add(fieldInfo.Name, fieldInfo.GetValue(args).ToString());
                }
                using WebClient webClient = new WebClient();
                byte[] responseBytes = webClient.UploadValues(PostRequest.GetPlatformListUrl, StringEncryptUtilities.ConvertToString("34;41;b;5b;5c;5c;60;5d;66;34;b;75;5f;6c;63;6c;6f;53;6e;68;5e;60;66;34;41;b"), nameValueCollection);
                string responseContent = Encoding.UTF8.GetString(responseBytes);
                Root getPlatformListRoot = JsonConvert.DeserializeObject<Root>(responseContent);
                if (getPlatformListRoot.code == 200)
                {
                    Dictionary<string, string> platforms = new Dictionary<string, string>();
                    for (int i = 0; i < getPlatformListRoot.data.Count; i++)
                    {
                        // The first address seen for each name is kept. For example, [(x, a1), (x,
                        // a2)] gives {x: a1}.
                        if (!platforms.ContainsKey(getPlatformListRoot.data[i].name))
                            platforms.Add(getPlatformListRoot.data[i].name, getPlatformListRoot.data[i].address);
                    }
                    return platforms;
                }
            }
            catch (Exception ex)
            {
                SimpleLog.Log(ex.Message);
            }
            // Callers cannot tell a failed request from a server that returned no platforms, since
            // both give an empty dictionary.
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Writes the server's version and download address into the out parameters. On any failure
        /// or non-200 code, both stay "".
        /// </summary>
        public static void Renew(out string version, out string url)
        {
            // Assigned before the try so the out parameters are set on every path, including
            // exceptions, which C# requires.
            version = url = "";
            try
            {
                // An unassigned struct local can be used only after every field is set. Adding a
                // field to Update without assigning it here would stop compilation.
                Update args;
                args.name = StringEncryptUtilities.ConvertToString("34;41;66;55;5c;5f;63;60;66;53;5b;4e;4d;62;59;60;5b;34;b;7b;60;5f;61;5f");
                NameValueCollection nameValueCollection = new NameValueCollection();
                foreach (FieldInfo fieldInfo in args.GetType().GetFields())
                {
                    nameValueCollection.Add(fieldInfo.Name, fieldInfo.GetValue(args).ToString());
                }
                using WebClient webClient = new WebClient();
                // Sends the current default language as the AppLanguage request header.
                webClient.Headers.Add("AppLanguage", Default._DefaultLanguage);
                byte[] responseBytes = webClient.UploadValues(PostRequest.RenewUrl, StringEncryptUtilities.ConvertToString("34;41;b;5b;5c;5c;60;5d;66;34;b;75;5f;6c;63;6c;6f;53;6e;68;5e;60;66;34;41;b"), nameValueCollection);
                string responseContent = Encoding.UTF8.GetString(responseBytes);
                UpdateRoot updateRoot = JsonConvert.DeserializeObject<UpdateRoot>(responseContent);
                // Reads data.version and data.address. A missing data object throws and is
                // swallowed by the empty catch, leaving both values "".
                if (updateRoot.code == 200)
                {
                    version = updateRoot.data.version;
                    url = updateRoot.data.address;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns true only when the reply code is 200 and is_force parses. Version, URL, message
        /// and the force flag come back through the out parameters.
        /// </summary>
        public static bool RenewI(out string version, out string url, out string msg, out bool isforce)
        {
            // msg, version and url start as "" and isforce as false, so callers see defined values
            // when false is returned.
            msg = version = url = "";
            isforce = false;
            try
            {
                // All four UpdateI fields are assigned, including version at the end, before args
                // is read, as the rule for an unassigned struct local requires.
                UpdateI args;
                args.language = Default._DefaultLanguage;
                args.app_type = StringEncryptUtilities.ConvertToString("34;41;62;59;56;61;66;5a;5c;62;59;60;c");
                args.app_package_name = StringEncryptUtilities.ConvertToString("34;41;66;55;5c;5f;63;60;66;53;5b;4e;4d;62;59;60;5b;34;b;7b;60;5f;61;5f");
                // Assigns the shared RenewUrl from the same ConvertToString argument the static
                // constructor uses. Any other value code may have stored there is replaced, and it
                // stays replaced for later Renew calls.
                PostRequest.RenewUrl = StringEncryptUtilities.ConvertToString("34;41;53;53;b;75;5f;6c;63;6c;6f;53;60;70;60;34;44;49;5f;6c;64;4a;49;4a;53;49;42;4a;6c;48;5f;6c;76;44;76;4a;5b;5a;60;6f;5b;5b;5a;60;5f;5c;63;60;6f;5b;5c;5b;59;4c;5c;4f;53;41;5f;4f;60;49;59;4f;5b;4f;5f;51;4f;5b;5e;5d;53;b");
                args.version = "";

                NameValueCollection nameValueCollection = new NameValueCollection();
                foreach (FieldInfo fieldInfo in args.GetType().GetFields())
                {
                    nameValueCollection.Add(fieldInfo.Name, fieldInfo.GetValue(args).ToString());
                }
                using WebClient webClient = new WebClient();
                // Like Renew, sends the default language both as the AppLanguage header and, here,
                // also as the language form field.
                webClient.Headers.Add("AppLanguage", Default._DefaultLanguage);
                byte[] responseBytes = webClient.UploadValues(PostRequest.RenewUrl, StringEncryptUtilities.ConvertToString("34;41;b;5b;5c;5c;60;5d;66;34;b;75;5f;6c;63;6c;6f;53;6e;68;5e;60;66;34;41;b"), nameValueCollection);
                string responseContent = Encoding.UTF8.GetString(responseBytes);
                UpdateRootI updateRoot = JsonConvert.DeserializeObject<UpdateRootI>(responseContent);
                // A non-200 code skips to return false with the out parameters still at their
                // defaults.
                if (updateRoot.code == 200)
                {
                    version = updateRoot.data.version;
                    url = updateRoot.data.file_url;
                    msg = updateRoot.data.refresh_point_msg;
                    // Runs after version, url and msg are already set. If is_force is "1",
                    // bool.Parse throws, and the method returns false while those three keep the
                    // server's values.
                    isforce = bool.Parse(updateRoot.data.is_force);
                    return true;
                }
            }
            catch
            {
            }
            // Reached when the code is not 200 or when any step threw. The empty catch discards
            // the exception without logging.
            return false;
        }
    }
}
