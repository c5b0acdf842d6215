    /// <summary>
    /// 调试武器
    /// </summary>
    [System.Serializable]
    public struct DebugWeapon
    {
        /// <summary>
        /// Because the struct is serializable, these public fields can appear in the Unity
        /// inspector.
        /// </summary>
        public int id;
        public int level;
        public int star;
        public int[] widgets;
    }
