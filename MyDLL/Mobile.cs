/*
 * Maps a phone number prefix to a place name. Landline prefixes starting with 0 are looked up by
 * regular expression in a built-in string of area codes, each followed by its name. Mobile
 * prefixes index a list that the static constructor loads from a text file, one line per
 * seven-digit prefix. GetArea refuses mobile lookups until that list holds at least 200000
 * entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace MyDLL
{
    public class Mobile
    {
        /// <summary>
        /// The index is the offset computed in GetArea: 0 to 99999 for 13xxxxx, 100000 to 199999
        /// for 15xxxxx, 200000 onward for 18xxxxx. A null entry means no data, and an empty string
        /// means the same place as the nearest earlier filled entry.
        /// </summary>
        public static List<string> AllPrefix = new List<string>(20 * 10000);
        /// <summary>
        /// Each code is written directly before its name with no separator, so a name ends where
        /// the next code's digits begin. GetArea relies on names holding no digits.
        /// </summary>
        static string telprefix = "010北京市021上海市022天津市023重庆市" +
            "0310河北省邯郸市0311河北省石家庄0312河北省保定市0313河北省张家口0314河北省承德市" +
            "0315河北省唐山市0316河北省廊坊市0317河北省沧州市0318河北省衡水市0319河北省邢台市0335河北省秦皇岛" +
            "0570浙江省衢州市0571浙江省杭州市0572浙江省湖州市0573浙江省嘉兴市0574浙江省宁波市" +
            "0575浙江省绍兴市0576浙江省台州市0577浙江省温州市0578浙江省丽水市0579浙江省金华市0580浙江省舟山市" +
            "024辽宁省沈阳市0410辽宁省铁岭市0411辽宁省大连市0412辽宁省鞍山市0413辽宁省抚顺市0414辽宁省本溪市" +
            "0415辽宁省丹东市0416辽宁省锦州市0417辽宁省营口市0418辽宁省阜新市0419辽宁省辽阳市0421辽宁省朝阳市" +
            "0427辽宁省盘锦市0429辽宁省葫芦岛027湖北省武汉市0710湖北省襄城市0711湖北省鄂州市0712湖北省孝感市" +
            "0713湖北省黄州市0714湖北省黄石市0715湖北省咸宁市0716湖北省荆沙市0717湖北省宜昌市0718湖北省恩施市0719湖北省十堰市" +
            "0722湖北省随枣市0724湖北省荆门市" +
            "0728湖北省江汉市" +
            "025江苏省南京市0510江苏省无锡市0511江苏省镇江市0512江苏省苏州市0513江苏省南通市" +
            "0514江苏省扬州市0515江苏省盐城市0516江苏省徐州市0517江苏省淮阴市0517江苏省淮安市0518江苏省连云港0519江苏省常州市0523江苏省泰州市" +
            "0470内蒙古海拉尔0471内蒙古呼和浩特0472内蒙古包头市0473内蒙古乌海市0474内蒙古集宁市0475内蒙古通辽市0476内蒙古赤峰市0477内蒙古东胜市0478内蒙古临河市0479内蒙古锡林浩特" +
            "0482内蒙古乌兰浩特0483内蒙古阿拉善左旗" +
            "0790江西省新余市0791江西省南昌市0792江西省九江市" +
            "0793江西省上饶市0794江西省临川市0795江西省宜春市0796江西省吉安市0797江西省赣州市0798江西省景德镇0799江西省萍乡市" +
            "0701江西省鹰潭市" +
            "0350山西省忻州市0351山西省太原市0352山西省大同市0353山西省阳泉市0354山西省榆次市" +
            "0355山西省长治市0356山西省晋城市0357山西省临汾市0358山西省离石市0359山西省运城市" +
            "0930甘肃省临夏市0931甘肃省兰州市0932甘肃省定西市0933甘肃省平凉市0934甘肃省西峰市" +
            "0935甘肃省武威市0936甘肃省张掖市0937甘肃省酒泉市0938甘肃省天水市0941甘肃省甘南州0943甘肃省白银市" +
            "0530山东省菏泽市0531山东省济南市0532山东省青岛市0533山东省淄博市0534山东省德州市" +
            "0535山东省烟台市0536山东省淮坊市0537山东省济宁市0538山东省泰安市0539山东省临沂市" +
            "0450黑龙江阿城市0451黑龙江哈尔滨0452黑龙江齐齐哈尔0453黑龙江牡丹江0454黑龙江佳木斯" +
            "0455黑龙江绥化市0456黑龙江黑河市0457黑龙江加格达奇0458黑龙江伊春市0459黑龙江大庆市" +
            "0591福建省福州市0592福建省厦门市0593福建省宁德市0594福建省莆田市" +
            "0595福建省泉州市0595福建省晋江市0596福建省漳州市0597福建省龙岩市0598福建省三明市0599福建省南平市" +
            "020广东省广州市0751广东省韶关市0752广东省惠州市0753广东省梅州市" +
            "0754广东省汕头市0755广东省深圳市0756广东省珠海市0757广东省佛山市0758广东省肇庆市" +
            "0759广东省湛江市0760广东省中山市0762广东省河源市0763广东省清远市0765广东省顺德市" +
            "0766广东省云浮市0768广东省潮州市0769广东省东莞市" +
            "0660广东省汕尾市0661广东省潮阳市0662广东省阳江市0663广东省揭西市" +
            "028四川省成都市0810四川省涪陵市0812四川省攀枝花0813四川省自贡市" +
            "0814四川省永川市0816四川省绵阳市0817四川省南充市0818四川省达县市0819四川省万县市" +
            "0825四川省遂宁市0826四川省广安市0827四川省巴中市" +
            "0830四川省泸州市0831四川省宜宾市0832四川省内江市" +
            "0833四川省乐山市0834四川省西昌市0835四川省雅安市" +
            "0836四川省康定市0837四川省马尔康0838四川省德阳市0839四川省广元市0840四川省泸州市" +
            "0730湖南省岳阳市0731湖南省长沙市0732湖南省湘潭市0733湖南省株州市0734湖南省衡阳市" +
            "0735湖南省郴州市0736湖南省常德市0737湖南省益阳市0738湖南省娄底市0739湖南省邵阳市" +
            "0743湖南省吉首市0744湖南省张家界0745湖南省怀化市0746湖南省永州冷" +
            "0370河南省商丘市0371河南省郑州市0372河南省安阳市0373河南省新乡市0374河南省许昌市" +
            "0375河南省平顶山0376河南省信阳市0377河南省南阳市0378河南省开封市0379河南省洛阳市" +
            "0391河南省焦作市0392河南省鹤壁市0393河南省濮阳市0394河南省周口市0395河南省漯河市" +
            "0396河南省驻马店0398河南省三门峡" +
            "0870云南省昭通市0871云南省昆明市0872云南省大理市0873云南省个旧市0874云南省曲靖市" +
            "0875云南省保山市0876云南省文山市0877云南省玉溪市0878云南省楚雄市0879云南省思茅市" +
            "0691云南省景洪市0692云南省潞西市0881云南省东川市0883云南省临沧市0886云南省六库市" +
            "0887云南省中甸市0888云南省丽江市" +
            "0550安徽省滁州市0551安徽省合肥市0552安徽省蚌埠市0553安徽省芜湖市0554安徽省淮南市" +
            "0555安徽省马鞍山0556安徽省安庆市0557安徽省宿州市0558安徽省阜阳市0559安徽省黄山市" +
            "0561安徽省淮北市0562安徽省铜陵市0563安徽省宣城市0564安徽省六安市0565安徽省巢湖市0566安徽省贵池市" +
            "0951宁夏银川市0952宁夏石嘴山0953宁夏吴忠市0954宁夏固原市" +
            "0431吉林省长春市0432吉林省吉林市0433吉林省延吉市0434吉林省四平市" +
            "0435吉林省通化市0436吉林省白城市0437吉林省辽源市0438吉林省松原市0439吉林省浑江市0440吉林省珲春市" +
            "0770广西省防城港0771广西省南宁市0772广西省柳州市0773广西省桂林市0774广西省梧州市" +
            "0775广西省玉林市0776广西省百色市0777广西省钦州市0778广西省河池市0779广西省北海市" +
            "0851贵州省贵阳市0852贵州省遵义市0853贵州省安顺市0854贵州省都均市0855贵州省凯里市" +
            "0856贵州省铜仁市0857贵州省毕节市0858贵州省六盘水0859贵州省兴义市" +
            "029陕西省西安市0910陕西省咸阳市0911陕西省延安市0912陕西省榆林市" +
            "0913陕西省渭南市0914陕西省商洛市0915陕西省安康市0916陕西省汉中市0917陕西省宝鸡市" +
            "0919陕西省铜川市0971青海省西宁市0972青海省海东市0973青海省同仁市0974青海省共和市" +
            "0975青海省玛沁市0976青海省玉树市0977青海省德令哈" +
            "0890海南省儋州市0898海南省海口市0899海南省三亚市" +
            "0891西藏拉萨市0892西藏日喀则0893西藏山南市";
        /// <summary>
        /// Runs once before Mobile is first used, so the list is filled before any GetArea call.
        /// </summary>
        static Mobile()
        {
            LoadData();
        }

        public static void LoadData()
        {
            // The file beside the application is preferred and the fixed path is the fallback.
            // When neither exists, the method returns without touching the list, so any earlier
            // contents stay.
            string path = AppDomain.CurrentDomain.BaseDirectory + "mobile_prefix.txt";
            if (!System.IO.File.Exists(path))
            {
                path = @"c:\ip\mobile_prefix.txt";
            }

            if (!System.IO.File.Exists(path))
            {
                return;
            }

            // Clearing first keeps each line's position equal to its list index when LoadData runs
            // again.
            AllPrefix.Clear();

            using (System.IO.StreamReader reader = new System.IO.StreamReader(path))
            {
                string ln;

                while ((ln = reader.ReadLine()) != null)
                {
                    // Every line is added so that line number equals index. An empty line becomes
                    // null (unknown), and a line holding only 0 becomes an empty string (reuse the
                    // previous entry).
                    if (ln == "")
                    {
                        ln = null;
                    }
                    else
                        if (ln == "0")
                    {
                        ln = "";
                    }

                    AllPrefix.Add(ln);
                }
            }
        }

        /// <summary>
        /// 获取归宿地
        /// </summary>
        /// <param name="prefix"></param>
        /// <returns></returns>
        public static string GetArea(string prefix)
        {
            string ret = "";

            // Four characters starting with 0 and a nonzero digit are tried as a landline code
            // first. A mobile number written with a leading zero, such as 01381234567, also passes
            // here as 0138. It reaches the mobile branch only when the string has no such code.
            if (Regex.IsMatch(prefix, @"^0[1-9][0-9]{2}"))
            {
                string area;

                // These codes are three digits long and all others use four, so 0571xxxx gives
                // area 0571.
                if (Regex.IsMatch(prefix, @"^(010|020|021|022|023|024|025|026|027|028|029)"))
                {
                    area = prefix.Substring(0, 3);
                }
                else
                {
                    area = prefix.Substring(0, 4);
                }
                
                // The capture takes the non-digit characters after the first occurrence of the
                // code, which is that code's name.
                var m = Regex.Match(telprefix, area + "([^\\d]*)");
                if (m.Success)
                {
                    ret = m.Result("$1");
                    return ret;
                }
            }

            if (Regex.IsMatch(prefix, @"^(01|1)\d{6}"))
            {
                // Returns the error text while the list is shorter than three full blocks, for
                // example when no file was found.
                if (AllPrefix.Count < 20 * 10000)
                {
                    return "数据错误";
                }

                int nprefix = 0;

                // Skipping a leading zero makes 01381234567 and 13812345678 both give nprefix
                // 1381234.
                if (prefix[0] == '0')
                {
                    nprefix = int.Parse(prefix.Substring(1, 7));
                }
                else
                {
                    nprefix = int.Parse(prefix.Substring(0, 7));
                }

                int i = 0;

                // For example, 1381234 maps to 81234, 1501234 to 101234 and 1801234 to 201234.
                // Other ranges get -1, and values below 1300000 come out negative, so both end as
                // unknown.
                if (nprefix < 1400000)
                {
                    i = nprefix - 1300000;
                }
                else if (nprefix >= 1500000 && nprefix < 1600000)
                {
                    i = 10 * 10000 + nprefix - 1500000;
                }
                else if (nprefix >= 1800000 && nprefix < 1900000)
                {
                    i = 20 * 10000 + nprefix - 1800000;
                }
                else
                {
                    i = -1;
                }

                // An index past the end of the loaded list also counts as unknown.
                if (i >= AllPrefix.Count())
                {
                    i = -1;
                }

                // The walk goes back to the nearest entry that is not empty. If it stops on a null
                // entry, the result is the unknown text.
                if (i > 0 && AllPrefix[i] == "")
                {
                    do
                    {
                        i--;
                    } while (AllPrefix[i] == "");
                }

                ret = "未知";

                if (i >= 0)
                {
                    ret = AllPrefix[i];
                    if (ret == null)
                    {
                        ret = "未知";
                    }
                }
            }

            // Input matching neither pattern returns the empty string set at the start.
            return ret;
        }
    }
}
