INSERT INTO etc_manager (_id, magic_number, time_stamp, update_status, image_update) VALUES (1, 1, 0, 0, 0);
INSERT OR IGNORE INTO admin_mode_manager (_id, password) VALUES (1, 'ADMIN_PASSWORD_PLACEHOLDER')
