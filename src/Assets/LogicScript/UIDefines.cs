namespace UIDefines {}
