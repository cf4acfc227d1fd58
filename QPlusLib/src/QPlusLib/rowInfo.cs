/*
 * Three private ints and a private list of 사건정보 sit in rowInfo, and each 사건정보 holds two strings.
 */
using System.Collections.Generic;

namespace QPlusLib
{
    public class rowInfo
    {
        int 시작시간 = 0;
        int 끝시간 = 0;
        int 총사건갯수 = 0;

        List<사건정보> 사건정보List = new List<사건정보>();

    }

    public class 사건정보
    {
        public string 사건코드;
        public string 사건갯수;
    }


}
