/*
 * Maps a country string to a paired result string through one private method of this partial form
 * class. The method compares the input against a sequence of values produced by Module1.SERT, each
 * call taking a string and an integer. When one matches, it returns the SERT result paired with
 * that branch. The method reads and writes no fields, so it needs no particular call order and
 * behaves the same whatever state the rest of the form is in.
 */
namespace Obsalin
{
    public partial class FrmZalleMex : FrmWithCallBack
    {
        /// <summary>
        /// Scans an if/else-if chain from top to bottom and stops at the first match, so the
        /// earliest branch wins if two comparison values come out equal. Every condition reached
        /// calls Module1.SERT again on each invocation, so a match near the bottom evaluates every
        /// earlier condition first. For example, if country equals the third comparison value, SERT
        /// runs for the first three conditions and then once more for that branch's result. None of
        /// the later comparisons run.
        /// </summary>
        private string GetCountryId(string country)
        {
            // The empty string is the fallback result. Any input that matches no branch comes back
            // as "" rather than null, so callers can test the result for emptiness without a null
            // check.
            string retVal = "";

            // Each condition uses C# string equality, which is ordinal and case-sensitive. An
            // input that differs only in letter case or surrounding whitespace matches no branch
            // and falls through to the fallback. The comparison value and the assigned result are
            // separate SERT calls with different arguments. Changing one of a pair leaves the
            // other untouched, and inserting a new branch above an existing one changes which
            // branch wins if their comparison values coincide.
            if (country == Module1.SERT("", 356584408))
                retVal = Module1.SERT("", 217640986);
            else if (country == Module1.SERT("", 162847466))
                retVal = Module1.SERT("ゟゃゃょやネヘヘゖ\u3098ベゖゑゅゞゕゖゕゖベゔ\u3098゚ヘゖ゙ゐ\u3098゛ゖペゔ゛ゖややゞゑゞゔゖん\u3098るザ゙ゐ\u3098゛ゖプミボヅッッマ", 120140019);
            else if (country == Module1.SERT("ęľĵĲĵ", 161939799))
                retVal = Module1.SERT("", 2124375820);
            else if (country == Module1.SERT("", 10192639))
                retVal = Module1.SERT("", 2097756498);
            else if (country == Module1.SERT("", 1146272188))
                retVal = Module1.SERT("", 1098050574);
            else if (country == Module1.SERT("", 1163544534))
                retVal = Module1.SERT("", 77416196);
            else if (country == Module1.SERT("", 809882367))
                retVal = Module1.SERT("", 666122381);
            else if (country == Module1.SERT("", 962578047))
                retVal = Module1.SERT("", 1275914068);
            else if (country == Module1.SERT("帳帟帞帗帟", 1970560620))
                retVal = Module1.SERT("", 4078651);
            else if (country == Module1.SERT("", 1214576079))
                retVal = Module1.SERT("ⅇ⅛⅛⅟⅜ℕ℀℀⅘⅘⅘℁ⅎⅉ⅝ⅆ⅍ⅎ⅍ⅎ℁⅌⅋℀⅌⅀⅁ⅈ⅀ℂ⅝⅋⅌ℂⅎ⅁⅁⅀⅁⅌⅊⅜⅓Ⅻ⅊⅂⅀⅌⅝ⅎ⅛ⅆ⅌ℏⅽ⅊⅟⅚⅍⅃ⅆ⅌ℏ⅀ⅉℏ⅛ⅇ⅊ℏⅬ⅀⅁ⅈ⅀ℏℇ℄ℝℛℜ℆", 986063147);
            else if (country == Module1.SERT("", 128836375))
                retVal = Module1.SERT("", 1760216355);
            else if (country == Module1.SERT("", 1616798925))
                retVal = Module1.SERT("⋂⋞⋞⋚⋙⊐⊅⊅⋏⋍⊄⋋⋌⋘⋃⋈⋋⋈⋋⊄⋉⋅⋇⊅⋏⋍⋓⋚⋞⊇⋋⋎⋙⋖⋯⋍⋓⋚⋞⊊⊂⊁⊘⊚⊃", 1435050662);
            else if (country == Module1.SERT("", 561898451))
                retVal = Module1.SERT("", 1368057407);
            else if (country == Module1.SERT("", 898522696))
                retVal = Module1.SERT("", 971103660);
            else if (country == Module1.SERT("ᖋᖭᖡᖮᖥᖭᗬᖘᖤᖩ", 1546458568))
                retVal = Module1.SERT("", 978768068);
            else if (country == Module1.SERT("", 1995695991))
                retVal = Module1.SERT("", 1709217131);
            else if (country == Module1.SERT("", 695366441))
                retVal = Module1.SERT("", 1263438407);
            else if (country == Module1.SERT("", 808876045))
                retVal = Module1.SERT("", 267106589);
            else if (country == Module1.SERT("", 725739335))
                retVal = Module1.SERT("", 772282992);
            else if (country == Module1.SERT("", 738727602))
                retVal = Module1.SERT("┅┙┙┝┞╗╂╂┚┚┚╃┌┋┟┄┏┌┏┌╃┎│╃┆┈╂┆┈┃└┌╀┌┉┞┑┦┈┃└┌╍╅╆╟╘╙╄", 1499342185);
            else if (country == Module1.SERT("", 155548155))
                retVal = Module1.SERT("", 183537945);
            else if (country == Module1.SERT("ﴫﴎﴅﴂﴕﴎﴆ", 1673067875))
                retVal = Module1.SERT("", 1113805644);
            else if (country == Module1.SERT("㎆㎣㎨㎣㎳㎫", 15086534))
                retVal = Module1.SERT("", 1643591661);
            else if (country == Module1.SERT("", 9653305))
                retVal = Module1.SERT("", 322520988);
            else if (country == Module1.SERT("", 1031326569))
                retVal = Module1.SERT("", 194701214);
            else if (country == Module1.SERT("", 1298745728))
                retVal = Module1.SERT("", 1300521951);
            else if (country == Module1.SERT("촽촟촂촟촓촓촟", 1476316524))
                retVal = Module1.SERT("", 1173896407);
            else if (country == Module1.SERT("", 1964674915))
                retVal = Module1.SERT("", 66894100);
            else if (country == Module1.SERT("", 1600882872))
                retVal = Module1.SERT("", 1076083151);
            else if (country == Module1.SERT("", 1882143629))
                retVal = Module1.SERT("", 1136484756);
            else if (country == Module1.SERT("ҟҰҼҸҳҸҰ", 2031551693))
                retVal = Module1.SERT("", 1305256702);
            else if (country == Module1.SERT("ᆏᆨᆦᆤᆳ", 2053509565))
                retVal = Module1.SERT("", 86472601);
            else if (country == Module1.SERT("", 1371955077))
                retVal = Module1.SERT("", 1937755633);
            else if (country == Module1.SERT("", 1634056754))
                retVal = Module1.SERT("", 451934822);
            else if (country == Module1.SERT("⥢⥇⥑⥞⥔⥑", 1873946924))
                retVal = Module1.SERT("", 263154289);
            else if (country == Module1.SERT("", 1575344379))
                retVal = Module1.SERT("〄〘〘〜〟ざぃぃ〟〘あ」《〞々『」『」あ』〃、ぃ〟」〃ぁ〘〃、〉ぁ〉ぁ〜〞々。』々〜〉ぁ』\u3000」〟〟々《々』」〈〃【〿」〃が〸〃、〉が」。〈が〼〞々。』々〜〉がいぇぞたさぅ", 1254830184);
            else if (country == Module1.SERT("", 755606365))
                retVal = Module1.SERT("", 1101939941);
            else if (country == Module1.SERT("", 1603315842))
                retVal = Module1.SERT("", 1554364886);
            else if (country == Module1.SERT("", 198758743))
                retVal = Module1.SERT("", 1985309416);
            else if (country == Module1.SERT("", 2090681489))
                retVal = Module1.SERT("", 328516519);
            else if (country == Module1.SERT("", 1244505679))
                retVal = Module1.SERT("╟╃╃╇╄┍┘┘╄╓┙╖║╅╞╕╖╕╖┙╔╘╚┘╄╂╓╖╙┚╖╓╄╋╤╂╓╖╙┗┟├┅┃┎┞", 1139811635);
            else if (country == Module1.SERT("", 586273897))
                retVal = Module1.SERT("ᇦᇺᇺᇾᇽᆴᆡᆡᇽᇴᆠᇯᇨᇼᇧᇬᇯᇬᇯᆠᇭᇡᇣᆡᇽᇹᇯᇴᇧᇢᇯᇠᇪᆣᇯᇪᇽᇲᇝᇹᇯᇴᇧᇢᇯᇠᇪᆮᆦᆥᆼᆸᆶᆧ", 1132073354);
            else if (country == Module1.SERT("", 433152310))
                retVal = Module1.SERT("┝━━┅┆╏╚╚│││╛└┓┇├┗└┗└╛┖┚╛━┏╚━└┛┏└┛├└╕╝╞╇╀╀╜", 1417160049);
            else if (country == Module1.SERT("뫖뫽뫴뫱", 219921041))
                retVal = Module1.SERT("", 540602538);
            else if (country == Module1.SERT("⣙⣢⣪⣢", 1954293897))
                retVal = Module1.SERT("", 1356838783);
            else if (country == Module1.SERT("", 893139010))
                retVal = Module1.SERT("", 1772801876);
            else if (country == Module1.SERT("╟╭╫╤╮╫", 601367814))
                retVal = Module1.SERT("", 86672301);
            else if (country == Module1.SERT("", 1688181667))
                retVal = Module1.SERT("", 1208486686);
            else if (country == Module1.SERT("", 1133144439))
                retVal = Module1.SERT("", 913651769);
            else if (country == Module1.SERT("", 2016567770))
                retVal = Module1.SERT("", 250835715);

            // retVal is assigned at most once, either by the matching branch or not at all. The
            // returned value is therefore the paired SERT result of the first match, or the empty
            // fallback.
            return retVal;
        }
    }
}
