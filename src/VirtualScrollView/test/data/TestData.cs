/*
 * Serializable test item holding one string that the test cell displays.
 */
using System;
using VirtualScrollView.data;

namespace VirtualScrollView.test.data 
{
    [Serializable]
    public class TestData : IData
    {
        public string text;
    }
}
