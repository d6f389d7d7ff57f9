/*
 * Plain data holder for one record: a decimal ReqstAmt, the IsGiven flag, and No, mobileno, OpName
 * and Date as strings.
 */
using System;

namespace BubbleTea.Model
{
    class PaytmModel
    {
        public bool IsGiven { get; set; }
        public string No { get; set; }
        public decimal ReqstAmt { get; set; }
        public string mobileno { get; set; }
        public String OpName { get; set; }
        public string Date { get; set; }
    }
}
