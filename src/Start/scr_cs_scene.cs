public static class scr_cs_scene {
	public static void Build() {}
}
