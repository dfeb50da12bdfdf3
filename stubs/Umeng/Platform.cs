// Stand-in for the Umeng share SDK's Platform (the Umeng SDK is not available here).
// Global namespace, like Social: UMuengShare.cs names both without "using Umeng".
public enum Platform { SINA, WEIXIN }
