// ETipsType and GuiSystem.ETipsType are one enum, declared in GuiSystem.
global using ETipsType = GuiSystem.ETipsType;
